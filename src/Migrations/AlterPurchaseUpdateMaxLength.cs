namespace Sellerix.Purchases.DAL.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AlterPurchaseUpdateMaxLength : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AlterPurchaseUpdateMaxLength));
        
        string IMigrationMetadata.Id
        {
            get { return "201802020612027_AlterPurchaseUpdateMaxLength"; }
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
            AlterColumn("dbo.Purchases", "Response", c => c.String(maxLength: 8000));
            AlterColumn("dbo.Purchases", "PackageInfo", c => c.String(maxLength: 4096));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Purchases", "PackageInfo", c => c.String(maxLength: 2048));
            AlterColumn("dbo.Purchases", "Response", c => c.String(maxLength: 4000));
        }
    }
}
