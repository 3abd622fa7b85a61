// A caller's part: one unit of work through the three repositories, then what the database holds.
using Sellerix.Authorization.Web.DAL.Models.Core;
using Sellerix.Authorization.Web.DAL.Repository.Core;
using Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.DBHelpers;
using Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.Repositories;

// EnsureCreated builds the schema from the model only when the database is missing, so rows from
// earlier runs stay.
using var context = new NpgsqlEFContextDesignFactory().CreateDbContext(args);
context.Database.EnsureCreated();
// All three repositories share one context, so the SaveChanges calls on that context write what
// each has staged.
IHistoryRepository histories = new HistoryRepository(context);
IUserInviteRepository invites = new UserInviteRepository(context);
IUserRefreshTokenRepository tokens = new UserRefreshTokenRepository(context);

// IdentityUser's constructor sets Id to a new Guid string, so user.Id can be passed below before
// the user is saved.
var user = new ApplicationUser { UserName = $"ann-{DateTime.UtcNow:HHmmss.fff}" };
context.Users.Add(user);
histories.Create(user.Id, "sign-in", "password accepted", DateTime.UtcNow, user);
// UserId is a plain column, so a value that is not a user id is stored, and the user prints as
// none.
histories.Create("job", "clean-up", "expired tokens removed", DateTime.UtcNow);
await invites.CreateOrUpdateAsync("invite-ann", "ann@example.com", "Reader");
var token = tokens.Create(Guid.NewGuid().ToString("N"), user.Id);
context.SaveChanges();

// Only roles is passed, so the email from the first call stays.
await invites.CreateOrUpdateAsync("invite-ann", roles: "Reader,Editor");
context.SaveChanges();

Console.WriteLine("History:");
foreach (var entry in histories.GetAsNoTrackingIncludeApplicationUser().OrderBy(entry => entry.Id))
{
	Console.WriteLine($"  {entry.Id} {entry.Created:u} {entry.Action}: {entry.Description}"
		+ $" (user id {entry.UserId}, user {entry.ApplicationUser?.UserName ?? "none"})");
}

Console.WriteLine("Invites:");
foreach (var invite in invites.Query())
{
	Console.WriteLine($"  {invite.Id} {invite.Email} roles {invite.Roles}");
}

Console.WriteLine($"Token {token.Id}:");
Console.WriteLine($"  for {user.UserName}: {tokens.GetSingleOrDefault(token.Id, user.Id)?.Id ?? "null"}");
// The right token id under another user's id gives null.
Console.WriteLine($"  for another user: {tokens.GetSingleOrDefault(token.Id, "another-user")?.Id ?? "null"}");
