/*
 * Stores and looks up refresh tokens, each identified by a string id and tied to a user id, using
 * the shared BaseRepository helpers. Creation and CreateOrUpdate follow the same add, or
 * find-then-Update, path as the other repositories. GetSingleOrDefault reuses the private filter
 * builder to return a token only when it belongs to the given user.
 */
using Microsoft.EntityFrameworkCore;
using Sellerix.Authorization.Web.DAL.Models.Core;
using Sellerix.Authorization.Web.DAL.Repository.Core;
using Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.DBHelpers;
using Sellerix.DAL.Repositories.Core.BaseRepositories;

namespace Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.Repositories;

public class UserRefreshTokenRepository
	: BaseRepository<UserRefreshToken, string>
		, IUserRefreshTokenRepository
{
	public UserRefreshTokenRepository(NpgsqlEFContext dbContext)
		: base(dbContext)
	{
		
	}

	public UserRefreshToken Create(string id
		, string userId)
	{
		return Add(new UserRefreshToken(
			id: id,
			userId: userId));
	}
	
	protected override UserRefreshToken CreateDefault(string id)
	{
		return Add(new UserRefreshToken(id: id));
	}
	
	[Obsolete("Please use 'CreateOrUpdateAsync'")]
	public UserRefreshToken CreateOrUpdate(string id
		, string? userId = default)
	{
		var entry = FindOrCreate(id);
		entry.Update(userId: userId);
		return entry;	
	}
	
	public async Task<UserRefreshToken> CreateOrUpdateAsync(string id
		, string? userId = default
		, CancellationToken? cancellationToken = default)
	{
		var entry = await FindOrCreateAsync(id, cancellationToken: cancellationToken);
		entry.Update(userId: userId);
		return entry;	
	}

	private IQueryable<UserRefreshToken> QueryInternal(string? id = default
		, string? userId = default)
	{
		// id and userId each add a filter only when non-null, so a single argument searches on
		// that column alone.
		var entryQuery = DbSet.AsQueryable();
		if (id != null) entryQuery = entryQuery.Where(entry => entry.Id == id);
		if (userId != null) entryQuery = entryQuery.Where(entry => entry.UserId == userId);

		return entryQuery;
	}
	
	[Obsolete("Please move all query logic to partial Repository file")]
	public IQueryable<UserRefreshToken> Query(string? id = default
		, string? userId = default)
	{
		return QueryInternal(id: id,
			userId: userId);
	}

	protected override System.Linq.Expressions.Expression<Func<UserRefreshToken, bool>> ByPk(string id)
	{
		return x => x.Id == id;
	}

	public UserRefreshToken? GetSingleOrDefault(string id, string userId)
	{
		// Both filters must match, so a valid token id paired with another user's id returns null
		// rather than the token. SingleOrDefault throws if more than one row matches.
		return QueryInternal(id, userId).SingleOrDefault();
	}
}
