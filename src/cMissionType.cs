/// <summary>
/// Three fixed mission presets that split the whole into resource, human and zombie shares, with
/// zombies taking the rest: for resources, 1 - 0.25 - 0.02 = 0.73. Each value is copied from
/// cGlobal when the class initializes, so later changes to those fields are not seen.
/// </summary>
public class cMissionType
{
	private cMissionType(float resourcePercent, float humanPercent)
	{
		m_resoucePercent = resourcePercent;
		m_humanPercent = humanPercent;
		m_zombiePercent = 1.0f - m_resoucePercent - m_humanPercent;
	}
	
	public static cMissionType missionResources = new cMissionType(cGlobal.m_missionResources_ResourcePercent, cGlobal.m_missionResources_HumanPercent);
	public static cMissionType missionResque = new cMissionType(cGlobal.m_missionResque_ResourcePercent, cGlobal.m_missionResque_HumanPercent);
	public static cMissionType missionZombie = new cMissionType(cGlobal.m_missionZombie_ResourcePercent, cGlobal.m_missionZombie_HumanPercent);
	
	public float m_resoucePercent;
	public float m_humanPercent;
	public float m_zombiePercent;
}
