/*
 * Names the two places configuration can be read from.
 */
namespace Sellerix.Configuration;

public enum ConfigurationProviderType
{
	Json,
	EnvironmentVariables,
}
