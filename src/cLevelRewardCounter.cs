/// <summary>
/// Tallies resources collected, humans rescued and zombies killed; reset zeroes all three.
/// </summary>
public class cLevelRewardCounter{
	public int resourcesCollected;
	public int humanResued;
	public int zombieKilled;

	public void reset(){
		resourcesCollected=0;
		humanResued=0;
		zombieKilled=0;
	}
}
