namespace Sellerix.Purchases.DAL.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class Init : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Init));
        
        string IMigrationMetadata.Id
        {
            get { return "201705171250136_Init"; }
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
            CreateTable(
                "dbo.CustomSettings",
                c => new
                    {
                        Key = c.Short(nullable: false),
                        Value = c.String(),
                    })
                .PrimaryKey(t => t.Key);
            
            CreateTable(
                "dbo.Purchases",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        UserId = c.Long(nullable: false),
                        PaymentType = c.Short(nullable: false),
                        PurchaseType = c.Short(nullable: false),
                        Receipt = c.String(maxLength: 8000),
                        Token = c.String(maxLength: 512),
                        TransactionId = c.String(maxLength: 4000),
                        Response = c.String(maxLength: 4000),
                        PackageInfo = c.String(maxLength: 2048),
                        Cost = c.Single(nullable: false),
                        Currency = c.String(maxLength: 64),
                        Status = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.Purchases");
            DropTable("dbo.CustomSettings");
        }
    }
}
