public class cBuilding
{
	public string name = null;	// building prefab name
	public string spriteName = null; // building sprite name
	public string description = null; // description
	public int price = 0;	// resource value
	public string preBuild = null;	// pre-building name
	public int resourceBonus = 0;	// resource gift (0 for no gift)
	public int resqueBonus = 0;	// resque gift (0 for no gift)
	public int victoryLimit = 0;
	public string messageAfterBuild = null; // message to display
}
