/*
 * Contract for creating, upserting and querying history entries. The tests expect CreateOrUpdate
 * on an unknown id to add an entry, and on a known id to change only the fields passed. They
 * expect Query to filter on each argument given, and the no-tracking read to load the linked user.
 */
using Sellerix.Authorization.Web.DAL.Models.Core;

namespace Sellerix.Authorization.Web.DAL.Repository.Core;

public interface IHistoryRepository
{
	History Create(string userId
		, string action
		, string description
		, DateTime created
		, ApplicationUser applicationUser = default!);

	History CreateOrUpdate(long id
		, string? userId = default
		, string? action = default
		, string? description = default
		, DateTime? created = default
		, ApplicationUser applicationUser = default!);

	Task<History> CreateOrUpdateAsync(long id
		, string? userId = default
		, string? action = default
		, string? description = default
		, DateTime? created = default
		, ApplicationUser applicationUser = default!
		, CancellationToken? cancellationToken = default);

	IQueryable<History> Query(long? id = default
		, string? userId = default
		, string? action = default
		, string? description = default
		, DateTime? created = default);

	IQueryable<History> GetAsNoTrackingIncludeApplicationUser();
}
