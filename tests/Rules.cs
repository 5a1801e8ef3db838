/*
 * Calls the project's classes in-process rather than through play.dll: the event dispatcher,
 * saving and loading through PlayerPrefs, block colour blending and localization lookup.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, through the project's own code.</summary>
public class Rules
{
	[Fact]
	public void EventsReachTheirListenersUntilRemoved()
	{
		int plain = 0, typed = 0;
		Action first = null;
		// first removes itself during its own call, so the second trigger reaches only second:
		// plain = 1 + 10 + 10 = 21.
		first = () => { plain++; EventDispatcher.RemoveEventListener("RulesPlain", first); };
		Action second = () => plain += 10;
		Action<int> third = value => typed += value;
		EventDispatcher.AddEventListener("RulesPlain", first);
		EventDispatcher.AddEventListener("RulesPlain", second);
		EventDispatcher.AddEventListener<int>("RulesTyped", third);
		EventDispatcher.TriggerEvent("RulesPlain");
		EventDispatcher.TriggerEvent("RulesPlain");
		EventDispatcher.TriggerEvent("RulesTyped", 3);
		// After removal the second typed trigger adds nothing, leaving typed at 3.
		EventDispatcher.RemoveEventListener<int>("RulesTyped", third);
		EventDispatcher.TriggerEvent("RulesTyped", 3);
		Assert.Equal(21, plain);
		Assert.Equal(3, typed);
	}

	[Fact]
	public void SaveRaisesTheBestLayerOnlyWhenBeatenAndLoadBringsItBack()
	{
		// A fresh path with no file, so Load leaves soundOn at 1.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		GameData.soundOn = 1;
		GameData.Load();
		Assert.Equal(1, GameData.soundOn);
		int raised = 0;
		Action count = () => raised++;
		EventDispatcher.AddEventListener(Game.Event.BestLayerChanged, count);
		GameData.bestLayer = 5;
		GameData.curLayer = 5;
		// curLayer 5 only equals best 5, so no raise; 7 beats it, raising once and saving 7, which
		// Load restores after bestLayer is reset to 0.
		GameData.Save();
		GameData.curLayer = 7;
		GameData.Save();
		EventDispatcher.RemoveEventListener(Game.Event.BestLayerChanged, count);
		GameData.bestLayer = 0;
		GameData.Load();
		Assert.Equal(1, raised);
		Assert.Equal(7, GameData.bestLayer);
	}

	[Fact]
	public void BlockColoursBlendBetweenStopsAndWrap()
	{
		Color32 half = GameData.GetLerpColor(25);
		Color32 wrap = GameData.GetLerpColor(59);
		// The expected values put colour stops ten layers apart: 25 is halfway from stop 2 to 3,
		// and 59 is 0.9 from stop 5, wrapping on to stop 0.
		Assert.Equal(Color32.Lerp(Game.Const.Colors[2], Game.Const.Colors[3], 0.5f).ToString(), half.ToString());
		Assert.Equal(Color32.Lerp(Game.Const.Colors[5], Game.Const.Colors[0], 0.9f).ToString(), wrap.ToString());
	}

	[Fact]
	public void AnUnknownLocalizationKeyIsShownAsADummy()
	{
		new GameObject("GameLocalization").AddComponent<GameLocalization>();
		// One frame of the player loop runs the new component before GetText is called.
		PlayerLoop.Frame();
		GameData.LaunguangeType = Game.Launguage.EN;
		Assert.Equal("Play", GameLocalization.GetText("开始"));
		Assert.Equal("key dummy nope", GameLocalization.GetText("nope"));
	}
}
