/*
 * The three lists LoadLevelsByType can fetch, each of which also has its own loader.
 */
namespace CYVATRA.LevelEditor
{
	public enum LevelType
	{
		TopRated,
		Latest,
		User
	}
}
