namespace Sellerix.Authorization.Web.DAL.Models.Core;

public class UserInvite
{
	public UserInvite(string id
		, string? email = default
		, string? roles = default)
	{
		Id = id;
		Email = email;
		Roles = roles;
	}

	public string Id { get; set; }
	public string? Email { get; set; }
	public string? Roles { get; set; }

	/// <summary>
	/// Sets each argument that is not null; the others stay as they are.
	/// </summary>
	public void Update(string? email = default
		, string? roles = default)
	{
		Email = email ?? Email;
		Roles = roles ?? Roles;
	}
}
