/*
 * Builds a Npgsql-backed context from a named connection string found in configuration.
 * CreateDbContext picks the source by the provider type fixed at construction: appsettings.json in
 * the app's base directory, or the environment variables. It also sets the name and schema of the
 * migrations history table. It then hands the options builder to the subclass's CreateInstance,
 * which makes the concrete context.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;
using Sellerix.Configuration;

namespace Sellerix.DAL.NpgsqlEF.DbContextFactory;

/// <summary>
/// Makes a context for Npgsql from the connection string named connectionStringName, read from
/// appsettings.json beside the program or from the environment variables.
/// </summary>
public abstract class NpgsqlEFContextWithJsonConfigDesignFactory<TContext> : IDesignTimeDbContextFactory<TContext>
	where TContext : DbContext
{
	private readonly string _connectionStringName;
	private readonly string _migrationHistoryName;
	private readonly string _migrationHistorySchema;
	private readonly ConfigurationProviderType _configurationProviderType;

	protected NpgsqlEFContextWithJsonConfigDesignFactory(string connectionStringName
		, string migrationHistoryName
		, string migrationHistorySchema
		, ConfigurationProviderType configurationProviderType)
	{
		_connectionStringName = connectionStringName;
		_migrationHistoryName = migrationHistoryName;
		_migrationHistorySchema = migrationHistorySchema;
		_configurationProviderType = configurationProviderType;
	}

	public TContext CreateDbContext(string[] args)
	{
		var configurationBuilder = new ConfigurationBuilder();
		// Only one source is added, so a key missing there isn't looked up in the other. Among
		// environment variables, ConnectionStrings__Name is read as the key ConnectionStrings:Name
		// that GetConnectionString uses.
		var configuration = (_configurationProviderType == ConfigurationProviderType.Json
			? configurationBuilder.AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
			: configurationBuilder.AddEnvironmentVariables()).Build();
		var dbContextOptionsBuilder = new DbContextOptionsBuilder<TContext>();
		dbContextOptionsBuilder.UseNpgsql(configuration.GetConnectionString(_connectionStringName)
			, npgsql => npgsql.MigrationsHistoryTable(_migrationHistoryName, _migrationHistorySchema));
		return CreateInstance(dbContextOptionsBuilder);
	}

	protected abstract TContext CreateInstance(DbContextOptionsBuilder<TContext> dbContextOptionsBuilder);
}
