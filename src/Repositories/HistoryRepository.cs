/*
 * Persists and reads History records through Entity Framework Core on a Npgsql context, building
 * on BaseRepository helpers keyed by a long id. Create adds a fully populated record.
 * CreateOrUpdate and its async twin first resolve the row by id through the base FindOrCreate
 * helpers and then apply the given values through the entity's Update. Queries stay IQueryable, so
 * filtering and eager loading run in the database when the caller enumerates them.
 */
using Microsoft.EntityFrameworkCore;
using Sellerix.Authorization.Web.DAL.Models.Core;
using Sellerix.Authorization.Web.DAL.Repository.Core;
using Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.DBHelpers;
using Sellerix.DAL.Repositories.Core.BaseRepositories;

namespace Sellerix.Authorization.Web.DAL.Repository.NpgsqlEF.Core.Repositories;

public class HistoryRepository
	: BaseRepository<History, long>
		, IHistoryRepository
{
	public HistoryRepository(NpgsqlEFContext dbContext)
		: base(dbContext)
	{
		
	}

	/// <summary>
	/// Builds the entity in one step and hands it to the base Add; an omitted applicationUser is
	/// passed on as null.
	/// </summary>
	public History Create(string userId
		, string action
		, string description
		, DateTime created
		, ApplicationUser applicationUser = default)
	{
		return Add(new History(
			userId: userId,
			action: action,
			description: description,
			created: created,
			applicationUser: applicationUser));
	}
	
	protected override History CreateDefault(long id)
	{
		return Add(new History());
	}
	
	[Obsolete("Please use 'CreateOrUpdateAsync'")]
	public History CreateOrUpdate(long id
		, string? userId = default
		, string? action = default
		, string? description = default
		, DateTime? created = default
		, ApplicationUser applicationUser = default)
	{
		var entry = FindOrCreate(id);
		entry.Update(userId: userId,
			action: action,
			description: description,
			created: created,
			applicationUser: applicationUser);
		return entry;	
	}
	
	public async Task<History> CreateOrUpdateAsync(long id
		, string? userId = default
		, string? action = default
		, string? description = default
		, DateTime? created = default
		, ApplicationUser applicationUser = default
		, CancellationToken? cancellationToken = default)
	{
		// Each argument, null ones included, is forwarded unchanged to Update, so how a null value
		// is treated is decided by the entity.
		var entry = await FindOrCreateAsync(id, cancellationToken: cancellationToken);
		entry.Update(userId: userId,
			action: action,
			description: description,
			created: created,
			applicationUser: applicationUser);
		return entry;	
	}

	private IQueryable<History> QueryInternal(long? id = default
		, string? userId = default
		, string? action = default
		, string? description = default
		, DateTime? created = default)
	{
		// Filters stack as AND conditions, and each one is added only for a non-null argument.
		// With userId "u1" and every other argument null, the query is DbSet where UserId == "u1".
		// With no arguments it returns every row. created must match the stored timestamp exactly.
		var entryQuery = DbSet.AsQueryable();
		if (id.HasValue) entryQuery = entryQuery.Where(entry => entry.Id == id.Value);
		if (userId != null) entryQuery = entryQuery.Where(entry => entry.UserId == userId);
		if (action != null) entryQuery = entryQuery.Where(entry => entry.Action == action);
		if (description != null) entryQuery = entryQuery.Where(entry => entry.Description == description);
		if (created.HasValue) entryQuery = entryQuery.Where(entry => entry.Created == created);

		return entryQuery;
	}
	
	[Obsolete("Please move all query logic to partial Repository file")]
	public IQueryable<History> Query(long? id = default
		, string? userId = default
		, string? action = default
		, string? description = default
		, DateTime? created = default)
	{
		return QueryInternal(id: id,
			userId: userId,
			action: action,
			description: description,
			created: created);
	}

	protected override System.Linq.Expressions.Expression<Func<History, bool>> ByPk(long id)
	{
		// Returned as an expression tree rather than a delegate, so Entity Framework can translate
		// the key comparison into SQL.
		return x => x.Id == id;
	}

	/// <summary>
	/// Adds an Include to the base no-tracking query, so ApplicationUser is loaded in the same
	/// database round trip as each History row.
	/// </summary>
	public IQueryable<History> GetAsNoTrackingIncludeApplicationUser()
	{
		return GetAsNoTracking()
			.Include(x => x.ApplicationUser);
	}
}
