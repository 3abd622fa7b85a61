namespace Sellerix.Configuration;

public static class ConfigurationVariables
{
	/// <summary>
	/// The source named by the environment variable "ConfigurationProviderType", else Json; read
	/// each time it is asked for.
	/// </summary>
	public static ConfigurationProviderType ConfigurationProviderTypeValue
		=> Environment.GetEnvironmentVariable(nameof(ConfigurationProviderType)) is { } value
			? Enum.Parse<ConfigurationProviderType>(value)
			: ConfigurationProviderType.Json;
}
