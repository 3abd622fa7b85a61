/*
 * Contract for refresh tokens keyed by a string id. The tests expect GetSingleOrDefault to return
 * a token only when its user id matches as well, else null.
 */
using Sellerix.Authorization.Web.DAL.Models.Core;

namespace Sellerix.Authorization.Web.DAL.Repository.Core;

public interface IUserRefreshTokenRepository
{
	UserRefreshToken Create(string id
		, string userId);

	UserRefreshToken CreateOrUpdate(string id
		, string? userId = default);

	Task<UserRefreshToken> CreateOrUpdateAsync(string id
		, string? userId = default
		, CancellationToken? cancellationToken = default);

	IQueryable<UserRefreshToken> Query(string? id = default
		, string? userId = default);

	UserRefreshToken? GetSingleOrDefault(string id, string userId);
}
