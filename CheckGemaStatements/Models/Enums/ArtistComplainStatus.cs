/*
 * Four artist complaint states, each given a brush by ConvertArtistStatus2SolidColorBrush.
 */
namespace CheckGemaStatements.Models.Enums
{
	public enum ArtistComplainStatus
	{
		NotNecessary,
		ConcertMatchRequired,
		Ready2Complain,
		ComplainCreated
	}
}
