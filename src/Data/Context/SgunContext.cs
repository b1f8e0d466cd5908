namespace Data.Context
{
    using Data.Entities;
    using Data.Entities.Anuidade;
    using Data.Entities.Evento;
    using Data.Entities.Financeiro;
    using System.Data.Entity;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.ModelConfiguration.Conventions;
    using System.Data.SQLite;
    using System.Data.SQLite.EF6;
    using System.IO;

    public class SgunContext : DbContext
    {
        /// <summary>
        /// The SQLite file that stands in for the database server.
        /// </summary>
        public static string ArquivoBancoDados = "sgun.db";

        /// <remarks>
        /// Guids are stored as text, the form in which the EF6 provider sends them in queries.
        /// </remarks>
        public SgunContext() : base(new SQLiteConnection("BinaryGUID=False;Data Source=" + ArquivoBancoDados), true)
        {
        }

        public DbSet<Cobranca> cobranca { get; set; }
        public DbSet<BeneficiariosEvento> beneficiariosEvento { get; set; }
        public DbSet<BeneficiariosBoletoEvento> beneficiariosBoletoEvento { get; set; }
        public DbSet<BeneficiariosCartaoEvento> beneficiariosCartaoEvento { get; set; }
        public DbSet<EmailNotificacao> emailNotificacao { get; set; }
        public DbSet<Cnab> cnab { get; set; }
        public DbSet<ImportaAnuidade> importaAnuidade { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }
    }

    /// <summary>
    /// Registers the SQLite provider in code, as no App.config is read; found by EF6 in the
    /// context's assembly.
    /// </summary>
    public class SgunDbConfiguration : DbConfiguration
    {
        public SgunDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetDatabaseInitializer(new SchemaInitializer());
        }
    }

    /// <summary>
    /// The provider can't create a database: applies Schema.sql, so a new file gets its tables.
    /// </summary>
    public class SchemaInitializer : IDatabaseInitializer<SgunContext>
    {
        public void InitializeDatabase(SgunContext context)
        {
            using (var schema = new StreamReader(typeof(SgunContext).Assembly.GetManifestResourceStream("Schema.sql")))
            {
                context.Database.ExecuteSqlCommand(schema.ReadToEnd());
            }
        }
    }
}
