namespace Sellerix.Authorization.Web.DAL.Models.Core;

/// <summary>
/// Audit entry. UserId is a plain column; ApplicationUser is an optional link with a key of its own.
/// </summary>
public class History
{
	public History()
	{
	}

	public History(string? userId
		, string? action
		, string? description
		, DateTime? created
		, ApplicationUser? applicationUser = default)
	{
		UserId = userId;
		Action = action;
		Description = description;
		Created = created;
		ApplicationUser = applicationUser;
	}

	public long Id { get; set; }
	public string? UserId { get; set; }
	public string? Action { get; set; }
	public string? Description { get; set; }
	public DateTime? Created { get; set; }
	public ApplicationUser? ApplicationUser { get; set; }

	/// <summary>
	/// Sets each argument that is not null; the others stay as they are.
	/// </summary>
	public void Update(string? userId = default
		, string? action = default
		, string? description = default
		, DateTime? created = default
		, ApplicationUser? applicationUser = default)
	{
		UserId = userId ?? UserId;
		Action = action ?? Action;
		Description = description ?? Description;
		Created = created ?? Created;
		ApplicationUser = applicationUser ?? ApplicationUser;
	}
}
