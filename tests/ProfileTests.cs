/*
 * Both tests write profiles.xml in the host's fresh data folder through cProfileManager, then a
 * second manager reads the saved file back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void ANewProfilesFileHoldsPlayer()
	{
		Play.Start();
		cProfileManager manager = new cProfileManager();
		Assert.Equal("Player", manager.getCurrentProfile().name);
		Assert.True(File.Exists(Application.persistentDataPath + "/profiles.xml"));
	}

	[Fact]
	public void ProfilesAreAddedSelectedRemovedAndReadBackWithTheLastUser()
	{
		Play.Start();
		cProfileManager manager = new cProfileManager();
		manager.addProfile("Anna");
		// After a duplicate add and a single remove, no Anna remains, so the names read back are
		// only Player and Boris <1>. The angle brackets must also survive the XML round trip.
		manager.addProfile("Anna");
		manager.addProfile("Boris <1>");
		manager.setCurrentProfile("Boris <1>");
		manager.getCurrentProfile().resources = 40;
		manager.getCurrentProfile().buildings.AddLast("crane");
		manager.removeProfile("Anna");
		manager.save();

		cProfileManager again = new cProfileManager();
		string[] names;
		again.getAllProfilesNames(out names);
		Assert.Equal(new string[] { "Player", "Boris <1>" }, names);
		Assert.Equal("Boris <1>", again.getCurrentProfile().name);
		Assert.Equal(40, again.getCurrentProfile().resources);
		Assert.True(again.getCurrentProfile().isBuilded("crane"));
	}
}
