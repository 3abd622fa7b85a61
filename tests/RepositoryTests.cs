/*
 * Tests the three repositories against a PostgreSQL test database, which TestDatabase drops and
 * recreates once per run. Each context comes from the design-time factory, pointed at that
 * database through environment variables. The tests stage changes through a repository, call
 * SaveChanges, and read the results back. Some reads use a fresh context, so the values come from
 * the database and not from tracked objects.
 */
using Sellerix.Authorization.Web.DAL.Models.Core;
using Sellerix.Authorization.Web.DAL.Repository.Core;
using Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.DBHelpers;
using Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.Repositories;
using Xunit;

// The tests set the process's environment variables, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests;

/// <summary>
/// Contexts on the tests' own database, made by the design-time factory from the environment variables.
/// </summary>
static class TestDatabase
{
	public const string ConnectionString = "Host=localhost;Port=5432;Database=security_tests;Username=postgres;Password=postgres";

	/// <summary>
	/// Runs once, on the first NewContext call. Dropping the database first means rows from earlier
	/// runs can't change the exact results asserted below.
	/// </summary>
	static TestDatabase()
	{
		using var context = NewContext();
		context.Database.EnsureDeleted();
		context.Database.EnsureCreated();
	}

	public static NpgsqlEFContext NewContext()
	{
		// Set on every call, because DesignFactoryTests clears the selector variable in the same
		// process.
		Environment.SetEnvironmentVariable("ConfigurationProviderType", "EnvironmentVariables");
		Environment.SetEnvironmentVariable("ConnectionStrings__DefaultConnection", ConnectionString);
		return new NpgsqlEFContextDesignFactory().CreateDbContext([]);
	}
}

public class RepositoryTests
{
	[Fact]
	public async Task HistoryUpdatesGivenFieldsAddsOnUnknownIdAndFilters()
	{
		// A fixed UTC time, so the created filter below can match it exactly.
		var created = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
		long linkedId;
		using (var context = TestDatabase.NewContext())
		{
			IHistoryRepository histories = new HistoryRepository(context);
			var user = new ApplicationUser { UserName = "history-user" };
			context.Users.Add(user);
			var linked = histories.Create(user.Id, "sign-in", "first", created, user);
			histories.Create("job", "clean-up", "nightly", created);
			context.SaveChanges();
			linkedId = linked.Id;
		}
		using (var context = TestDatabase.NewContext())
		{
			IHistoryRepository histories = new HistoryRepository(context);
			// A new context, so the entry is loaded from the database. Only description is given,
			// and the read-back expects action and created to keep their values.
			await histories.CreateOrUpdateAsync(linkedId, description: "changed");
			// No entry has id -1, so a new one is expected. SaveChanges then gives it a
			// database-generated Id, hence the check that it is positive.
			var added = histories.CreateOrUpdate(-1, action: "added");
			context.SaveChanges();
			Assert.True(added.Id > 0);
		}
		using (var context = TestDatabase.NewContext())
		{
			IHistoryRepository histories = new HistoryRepository(context);
			var linked = histories.GetAsNoTrackingIncludeApplicationUser().Single(entry => entry.Id == linkedId);
			Assert.Equal(("sign-in", "changed", created), (linked.Action, linked.Description, linked.Created));
			Assert.Equal("history-user", linked.ApplicationUser?.UserName);
			// The no-tracking read leaves nothing in the change tracker, not even the included
			// user.
			Assert.Empty(context.ChangeTracker.Entries());

			string Actions(IQueryable<History> query) => string.Join(",", query.Select(entry => entry.Action).Order());
			Assert.Equal("added,clean-up,sign-in", Actions(histories.Query()));
			Assert.Equal("sign-in", Actions(histories.Query(id: linkedId)));
			Assert.Equal("clean-up", Actions(histories.Query(userId: "job")));
			Assert.Equal("added", Actions(histories.Query(action: "added")));
			Assert.Equal("sign-in", Actions(histories.Query(description: "changed")));
			// Only the two entries made with the fixed time match; the entry added with just an
			// action doesn't.
			Assert.Equal("clean-up,sign-in", Actions(histories.Query(created: created)));
		}
	}

	[Fact]
	public async Task InviteIsCreatedOnNewIdAndUpdatesGivenFields()
	{
		using var context = TestDatabase.NewContext();
		IUserInviteRepository invites = new UserInviteRepository(context);
		invites.Create("invite-1", "one@example.com", "Reader");
		await invites.CreateOrUpdateAsync("invite-2", email: "two@example.com");
		context.SaveChanges();
		// Changes roles only. invite-1 is then found by its old email and its new roles, and no
		// invite has the old role left.
		invites.CreateOrUpdate("invite-1", roles: "Admin");
		context.SaveChanges();

		Assert.Equal("invite-1", invites.Query(email: "one@example.com", roles: "Admin").Single().Id);
		Assert.Empty(invites.Query(roles: "Reader"));
		Assert.Null(invites.Query(id: "invite-2").Single().Roles);
	}

	[Fact]
	public async Task RefreshTokenIsFoundOnlyForItsUser()
	{
		using var context = TestDatabase.NewContext();
		IUserRefreshTokenRepository tokens = new UserRefreshTokenRepository(context);
		tokens.Create("token-1", "user-1");
		await tokens.CreateOrUpdateAsync("token-2", "user-2");
		context.SaveChanges();
		// No user id is passed, so token-1 stays with user-1.
		await tokens.CreateOrUpdateAsync("token-1");
		context.SaveChanges();

		Assert.Equal("token-1", tokens.GetSingleOrDefault("token-1", "user-1")?.Id);
		Assert.Null(tokens.GetSingleOrDefault("token-1", "user-2"));
		Assert.Equal("token-2", tokens.Query(userId: "user-2").Single().Id);
	}
}
