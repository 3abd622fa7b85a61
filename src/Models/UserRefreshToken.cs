namespace Sellerix.Authorization.Web.DAL.Models.Core;

public class UserRefreshToken
{
	public UserRefreshToken(string id
		, string? userId = default)
	{
		Id = id;
		UserId = userId;
	}

	public string Id { get; set; }
	public string? UserId { get; set; }

	/// <summary>
	/// Sets userId when it is not null; otherwise the user id stays as it is.
	/// </summary>
	public void Update(string? userId = default)
	{
		UserId = userId ?? UserId;
	}
}
