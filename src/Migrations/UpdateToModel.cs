namespace Sellerix.Purchases.DAL.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class UpdateToModel : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(UpdateToModel));
        
        string IMigrationMetadata.Id
        {
            get { return "201812211200000_UpdateToModel"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            DropPrimaryKey("dbo.CustomSettings");
            AddColumn("dbo.Purchases", "PurchaseSystem", c => c.Short(nullable: false));
            AddColumn("dbo.Purchases", "PackageId", c => c.String());
            AddColumn("dbo.Purchases", "HardPrice", c => c.Single(nullable: false));
            AddColumn("dbo.Purchases", "Price", c => c.String(maxLength: 64));
            AddColumn("dbo.Purchases", "Created", c => c.Int(nullable: false));
            AddColumn("dbo.SubsriptionPurchases", "ExpiredAt", c => c.Int(nullable: false));
            AlterColumn("dbo.CustomSettings", "Key", c => c.Byte(nullable: false));
            AlterColumn("dbo.Purchases", "TransactionId", c => c.String(maxLength: 512));
            AlterColumn("dbo.Purchases", "PackageInfo", c => c.String(maxLength: 40960));
            AddPrimaryKey("dbo.CustomSettings", "Key");
            DropColumn("dbo.Purchases", "PaymentType");
            DropColumn("dbo.Purchases", "PurchaseType");
            DropColumn("dbo.Purchases", "Token");
            DropColumn("dbo.Purchases", "Cost");
            DropColumn("dbo.Purchases", "Currency");
            DropColumn("dbo.SubsriptionPurchases", "SubscriptionId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.SubsriptionPurchases", "SubscriptionId", c => c.Int(nullable: false));
            AddColumn("dbo.Purchases", "Currency", c => c.String(maxLength: 64));
            AddColumn("dbo.Purchases", "Cost", c => c.Single(nullable: false));
            AddColumn("dbo.Purchases", "Token", c => c.String(maxLength: 512));
            AddColumn("dbo.Purchases", "PurchaseType", c => c.Short(nullable: false));
            AddColumn("dbo.Purchases", "PaymentType", c => c.Short(nullable: false));
            DropPrimaryKey("dbo.CustomSettings");
            AlterColumn("dbo.Purchases", "PackageInfo", c => c.String(maxLength: 4096));
            AlterColumn("dbo.Purchases", "TransactionId", c => c.String(maxLength: 4000));
            AlterColumn("dbo.CustomSettings", "Key", c => c.Short(nullable: false));
            DropColumn("dbo.SubsriptionPurchases", "ExpiredAt");
            DropColumn("dbo.Purchases", "Created");
            DropColumn("dbo.Purchases", "Price");
            DropColumn("dbo.Purchases", "HardPrice");
            DropColumn("dbo.Purchases", "PackageId");
            DropColumn("dbo.Purchases", "PurchaseSystem");
            AddPrimaryKey("dbo.CustomSettings", "Key");
        }
    }
}
