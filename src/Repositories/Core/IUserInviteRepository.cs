/*
 * Contract for invites keyed by a string id. The tests expect CreateOrUpdate to add an invite for
 * a new id, and otherwise to change only the email or roles passed.
 */
using Sellerix.Authorization.Web.DAL.Models.Core;

namespace Sellerix.Authorization.Web.DAL.Repository.Core;

public interface IUserInviteRepository
{
	UserInvite Create(string id
		, string email
		, string roles);

	UserInvite CreateOrUpdate(string id
		, string? email = default
		, string? roles = default);

	Task<UserInvite> CreateOrUpdateAsync(string id
		, string? email = default
		, string? roles = default
		, CancellationToken? cancellationToken = default);

	IQueryable<UserInvite> Query(string? id = default
		, string? email = default
		, string? roles = default);
}
