/*
 * Checks both configuration paths of the design-time factory. With the selector variable cleared,
 * the context gets the database and migrations history table expected from appsettings.json. Once
 * TestDatabase switches to environment variables, the context uses the test connection string.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.DBHelpers;
using Xunit;

namespace Security.Tests;

public class DesignFactoryTests
{
	[Fact]
	public void ReadsAppSettingsUnlessEnvironmentVariablesAreChosen()
	{
		Environment.SetEnvironmentVariable("ConfigurationProviderType", null);
		using (var context = new NpgsqlEFContextDesignFactory().CreateDbContext([]))
		{
			var options = RelationalOptionsExtension.Extract(context.GetService<IDbContextOptions>());
			Assert.Contains("Database=security;", options.ConnectionString);
			Assert.Equal("dbo.__EFMigrationsHistory", $"{options.MigrationsHistoryTableSchema}.{options.MigrationsHistoryTableName}");
		}
		using (var context = TestDatabase.NewContext())
		{
			Assert.Equal(TestDatabase.ConnectionString, context.Database.GetConnectionString());
		}
	}
}
