namespace Sellerix.Purchases.DAL.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class removeValidation : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(removeValidation));
        
        string IMigrationMetadata.Id
        {
            get { return "201812191635547_removeValidation"; }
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
            AlterColumn("dbo.Purchases", "Receipt", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Purchases", "Receipt", c => c.String(maxLength: 8000));
        }
    }
}
