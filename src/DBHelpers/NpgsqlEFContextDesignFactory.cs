/*
 * Supplies NpgsqlEFContext instances to EF design-time tooling; every constructor chain ends in
 * the base factory with a connection string name, a migration history table and schema, and
 * CreateInstance turns a prepared options builder into the context.
 */
using Microsoft.EntityFrameworkCore;

using Sellerix.DAL.NpgsqlEF.DbContextFactory;

using Sellerix.Configuration;

namespace Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.DBHelpers
{
	public class NpgsqlEFContextDesignFactory : NpgsqlEFContextWithJsonConfigDesignFactory<NpgsqlEFContext>
	{
		// EF's tools make the factory with Activator.CreateInstance, which needs this constructor.
		public NpgsqlEFContextDesignFactory()
			: this("__EFMigrationsHistory", "dbo") { }

		//Please do not delete this constructor
		public NpgsqlEFContextDesignFactory(string migrationHistoryName = "__EFMigrationsHistory", string migrationHistorySchema = "dbo")
			: this("DefaultConnection", migrationHistoryName, migrationHistorySchema) { }

		/// <summary>
		/// All other constructors end here, so the connection string name defaults to
		/// DefaultConnection; the configuration provider type always comes from
		/// ConfigurationVariables.
		/// </summary>
		public NpgsqlEFContextDesignFactory(string connectionStringName, string migrationHistoryName, string migrationHistorySchema)
			: base(connectionStringName, migrationHistoryName, migrationHistorySchema, ConfigurationVariables.ConfigurationProviderTypeValue) { }

		protected override NpgsqlEFContext CreateInstance(DbContextOptionsBuilder<NpgsqlEFContext> dbContextOptionsBuilder)
		{
			// Only the built Options reach the context.
			return new NpgsqlEFContext(dbContextOptionsBuilder.Options);
		}
	}
}
