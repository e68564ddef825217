/*
 * Holds a player's name paired with their score as one value.
 */
namespace PlanetDelta
{
	public struct ScorePlayer
	{
		public int score;
		public string player;
	}
}
