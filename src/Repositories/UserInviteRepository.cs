/*
 * Persists and queries UserInvite records keyed by a string id, using the same BaseRepository
 * pattern as the other repositories. Create adds a complete invite. CreateOrUpdateAsync resolves
 * the row by id through the base FindOrCreateAsync and then applies email and roles. QueryInternal
 * composes optional equality filters, and roles is matched as one whole string rather than split
 * into parts.
 */
using Microsoft.EntityFrameworkCore;
using Sellerix.Authorization.Web.DAL.Models.Core;
using Sellerix.Authorization.Web.DAL.Repository.Core;
using Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.DBHelpers;
using Sellerix.DAL.Repositories.Core.BaseRepositories;

namespace Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.Repositories;

public class UserInviteRepository
	: BaseRepository<UserInvite, string>
		, IUserInviteRepository
{
	public UserInviteRepository(NpgsqlEFContext dbContext)
		: base(dbContext)
	{
		
	}

	public UserInvite Create(string id
		, string email
		, string roles)
	{
		return Add(new UserInvite(
			id: id,
			email: email,
			roles: roles));
	}
	
	/// <summary>
	/// Unlike the full Create, only the id is set here, so email and roles keep whatever the
	/// UserInvite constructor gives them.
	/// </summary>
	protected override UserInvite CreateDefault(string id)
	{
		return Add(new UserInvite(id: id));
	}
	
	[Obsolete("Please use 'CreateOrUpdateAsync'")]
	public UserInvite CreateOrUpdate(string id
		, string? email = default
		, string? roles = default)
	{
		var entry = FindOrCreate(id);
		entry.Update(email: email,
			roles: roles);
		return entry;	
	}
	
	public async Task<UserInvite> CreateOrUpdateAsync(string id
		, string? email = default
		, string? roles = default
		, CancellationToken? cancellationToken = default)
	{
		// Both values go to Update as given, null included.
		var entry = await FindOrCreateAsync(id, cancellationToken: cancellationToken);
		entry.Update(email: email,
			roles: roles);
		return entry;	
	}

	private IQueryable<UserInvite> QueryInternal(string? id = default
		, string? email = default
		, string? roles = default)
	{
		// Each non-null argument adds an equality filter that is ANDed onto the previous ones.
		// Passing only id narrows the result to the row whose Id equals it.
		var entryQuery = DbSet.AsQueryable();
		if (id != null) entryQuery = entryQuery.Where(entry => entry.Id == id);
		if (email != null) entryQuery = entryQuery.Where(entry => entry.Email == email);
		if (roles != null) entryQuery = entryQuery.Where(entry => entry.Roles == roles);

		return entryQuery;
	}
	
	[Obsolete("Please move all query logic to partial Repository file")]
	public IQueryable<UserInvite> Query(string? id = default
		, string? email = default
		, string? roles = default)
	{
		return QueryInternal(id: id,
			email: email,
			roles: roles);
	}

	protected override System.Linq.Expressions.Expression<Func<UserInvite, bool>> ByPk(string id)
	{
		return x => x.Id == id;
	}
}
