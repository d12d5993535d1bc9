namespace Sellerix.Purchases.DAL.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class addSubscriptionPurchase : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(addSubscriptionPurchase));
        
        string IMigrationMetadata.Id {
            get { return "201812201006228_addSubscriptionPurchase"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            CreateTable(
                "dbo.SubsriptionPurchases",
                c => new {
                    UserId = c.Long(nullable: false),
                    PurchaseId = c.Long(nullable: false),
                    SubscriptionId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.UserId, t.PurchaseId })
                .ForeignKey("dbo.Purchases", t => t.PurchaseId, cascadeDelete: true)
                .Index(t => t.PurchaseId);
        }
        
        public override void Down() {
            DropForeignKey("dbo.SubsriptionPurchases", "PurchaseId", "dbo.Purchases");
            DropIndex("dbo.SubsriptionPurchases", new[] { "PurchaseId" });
            DropTable("dbo.SubsriptionPurchases");
        }
    }
}
