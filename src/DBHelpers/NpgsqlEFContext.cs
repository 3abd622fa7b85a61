/*
 * An Identity context over ApplicationUser that adds sets for history entries, user invites and
 * refresh tokens. Its options, including the provider and connection string, come in through the
 * constructor.
 */
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Sellerix.Authorization.Web.DAL.Models.Core;

namespace Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.DBHelpers;

public class NpgsqlEFContext : IdentityDbContext<ApplicationUser>
{
	public NpgsqlEFContext(DbContextOptions<NpgsqlEFContext> options)
		: base(options)
	{
	}

	public DbSet<History> Histories { get; set; } = null!;
	public DbSet<UserInvite> UserInvites { get; set; } = null!;
	public DbSet<UserRefreshToken> UserRefreshTokens { get; set; } = null!;
}
