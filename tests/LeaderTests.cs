/*
 * Drives the camp-leader scenes built by LeaderTest through whole conversations and checks the
 * quest state that PlayerInfo holds afterwards. DialogueTests calls NPCDialog.Say and
 * PlayerDialog.Ask directly from a coroutine run on the leader. The other classes walk the player
 * to a speaker, hear each sheet line by its id, click answers and wait for the talk to end.
 * Several tests load a new scene between steps, so what one scene sets (a found camper, a learned
 * quest) reaches the next only through PlayerInfo's static members. Each test ends by asserting
 * that Host recorded no exceptions.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class DialogueTests : LeaderTest
{
	/// <summary>
	/// Set once the spoken line has been touched away (or, in AskNothing, once the empty question
	/// returns), so the test can see whether the coroutine is still waiting.
	/// </summary>
	bool said;
	/// <summary>
	/// Starts at -9, which is neither an answer index nor the -1 that AskResponse reads while a
	/// question is open, so a result that was never stored is visible.
	/// </summary>
	int answer = -9;

	/// <summary>
	/// Each step is yielded through the speaker's StartCoroutine, so said is set only after the
	/// line is dismissed, and AskResponse is read only after an answer is clicked.
	/// </summary>
	IEnumerator Talk(Character who)
	{
		yield return who.StartCoroutine(NPCDialog.Say(who, "Hello there."));
		said = true;
		yield return who.StartCoroutine(PlayerDialog.Ask(new[] { "Yes.", "No.", "Maybe." }));
		// AskResponse is the zero-based index of the clicked answer; clicking choiceC gives 2.
		answer = PlayerDialog.AskResponse;
	}

	IEnumerator AskNothing(Character who)
	{
		yield return who.StartCoroutine(PlayerDialog.Ask(new string[0]));
		said = true;
	}

	[Fact]
	public void ALineWaitsOnItsSpeakerForATouchAndAQuestionForAClickedAnswer()
	{
		LoadCamp(12);
		Character leader = Object.FindObjectOfType<CampLeader12>();
		leader.StartCoroutine(Talk(leader));
		// Two seconds let the line appear. The box then names the speaker "T-Bone:" and hangs its
		// camera mount under the leader.
		Host.Run(2f);
		Assert.Equal("Hello there.", Shown(npcBox));
		Assert.Equal("T-Bone:", npcBox.nameLabel.text);
		Assert.Same(leader.transform, npcBox.CameraMountRoot.parent);
		Assert.False(said);
		// The tap goes to the same bottom-of-screen point that Hear uses to go on past a line.
		Host.Tap(new Vector2(512, 50));
		Host.Run(0.2f);
		Assert.True(said);
		Host.Run(1f);
		Assert.Equal(new[] { "Yes.", "No.", "Maybe." }, Offered());
		// While the answers are shown, AskResponse reads -1.
		Assert.Equal(-1, PlayerDialog.AskResponse);
		// Sends OnClick straight to the third toggle, as NGUI would on a click.
		playerBox.choiceC.SendMessage("OnClick");
		Host.Run(1f);
		Assert.Equal(2, answer);
		// After the answer, the player box closes and offers nothing, but the NPC line stays until
		// NPCDialog.Hide. Hiding puts the camera mount back under the box itself.
		Assert.Empty(Offered());
		Assert.Null(Shown(playerBox));
		Assert.Equal("Hello there.", Shown(npcBox));
		NPCDialog.Hide();
		Host.Step();
		Assert.Null(Shown(npcBox));
		Assert.Same(npcBox.transform, npcBox.CameraMountRoot.parent);

		// A question with no answers to offer returns at once and closes the box.
		said = false;
		leader.StartCoroutine(AskNothing(leader));
		Host.Run(1f);
		Assert.True(said);
		Assert.False(playerBox.CameraMountRoot.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}
}

public class LeaderSupplyTests : LeaderTest
{
	/// <summary>
	/// The opening shared by these leaders: greeting, friendly answer, then the two looking prompts
	/// around the player's page request. It stops just before the quest choice.
	/// </summary>
	void Greeting(string name)
	{
		Hear("LeaderGreeting", name);
		Choose("PlayerGreeting");
		Hear("LookingAPrompt");
		Hear("PlayerRequestPage");
		Hear("LookingBPrompt");
	}

	[Fact]
	public void ALeaderGivesHisPageForTheSuppliesHeAskedFor()
	{
		// Three meds is short of camp 12's need, so the first return must refuse and leave the
		// count as it is.
		PlayerInfo.CampMedsHeld = 3;
		LoadCamp(12);
		// Entering the leader's awareness trigger pauses the game, which lets WalkTo return before
		// the player reaches Near.
		WalkTo(Near);
		Assert.True(PauseSystem.IsPaused);
		Greeting("T-Bone");
		// Choose returns the answers offered at that moment, so this checks which options the
		// sheet gives for a new quest.
		Assert.Equal(Lines("PlayerRequestClarification", "PlayerAcceptQuest1", "PlayerDenyQuest1"), Choose("PlayerAcceptQuest1"));
		Hear("OkPrompt");
		TalkEnds();
		Assert.True(PlayerInfo.Camp12Learned);

		// Approach leaves the trigger and re-enters it so that a new talk starts. Once the quest
		// is learned, the leader opens with LeaderPrompt2.
		Approach();
		Hear("LeaderPrompt2");
		Assert.Equal(Lines("PlayerCannotComplete"), Choose("PlayerCannotComplete"));
		Hear("LeaderKeepTrying");
		TalkEnds();
		Assert.False(PlayerInfo.Camp12Completed);
		Assert.Equal(3, PlayerInfo.CampMedsHeld);

		// With five meds the completion answer is offered. Completing takes 4 (5 → 1) and adds 4
		// to TotalMedsDonated.
		PlayerInfo.CampMedsHeld = 5;
		Approach();
		Hear("LeaderPrompt2");
		Assert.Equal(Lines("PlayerCanComplete", "PlayerCannotComplete"), Choose("PlayerCanComplete"));
		Hear("RewardPrompt");
		TalkEnds();
		Assert.Equal(1, PlayerInfo.CampMedsHeld);
		Assert.Equal(4, PlayerInfo.TotalMedsDonated);
		Assert.True(PlayerInfo.Camp12Completed);
		// The reward page appears under the right arm while pickup_holdUp plays; PutPageAway then
		// checks that it stays up until a tap.
		Assert.True(Host.RunUntil(() => HeldPage() != null, 2f));
		Assert.True(player.GetComponentInChildren<Animation>().IsPlaying("pickup_holdUp"));
		PutPageAway();

		Approach();
		Hear("LeaderGrateful");
		TalkEnds();
		Assert.Equal(1, PlayerInfo.CampMedsHeld);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TwoOfEachSupplyInCampCompleteTheQuestAtTheFirstTalk()
	{
		// Three meds and two food. Completion leaves 1 and 0, so two of each are taken, and "can
		// complete already" replaces the accept answer.
		PlayerInfo.CampMedsHeld = 3;
		PlayerInfo.CampFoodHeld = 2;
		LoadCamp(17);
		WalkTo(Near);
		Greeting("Emmet");
		Assert.Equal(Lines("PlayerRequestClarification", "PlayerCanCompleteAlready", "PlayerDenyQuest1"), Choose("PlayerCanCompleteAlready"));
		Hear("RewardPrompt");
		TalkEnds();
		Assert.True(PlayerInfo.Camp17Completed);
		Assert.Equal(1, PlayerInfo.CampMedsHeld);
		Assert.Equal(0, PlayerInfo.CampFoodHeld);
		Assert.True(Host.RunUntil(() => HeldPage() != null, 2f));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ARudeAnswerEndsTheTalkAndAnExplainedQuestCountsAsLearnedEvenWhenRefused()
	{
		PlayerInfo.CampGasHeld = 4;
		LoadCamp(5);
		WalkTo(Near);
		Hear("LeaderGreeting", "Tom Parker");
		// The rude answer ends the talk at once, and Camp5Learned stays false because the quest
		// was never explained.
		Choose("PlayerRude");
		TalkEnds();
		Assert.False(PlayerInfo.Camp5Learned);

		Approach();
		Greeting("Tom Parker");
		// After the clarification, refusing still sets Camp5Learned and leaves all 4 gas.
		Choose("PlayerRequestClarification");
		Hear("InfoPrompt");
		Assert.Equal(Lines("PlayerCanCompleteAlready2", "PlayerDenyQuest2"), Choose("PlayerDenyQuest2"));
		Hear("NoPrompt");
		TalkEnds();
		Assert.True(PlayerInfo.Camp5Learned);
		Assert.False(PlayerInfo.Camp5Completed);
		Assert.Equal(4, PlayerInfo.CampGasHeld);

		Approach();
		Hear("LeaderPrompt2");
		Assert.Empty(Host.exceptions);
	}
}

public class FoundQuestTests : LeaderTest
{
	/// <summary>
	/// Walks up and accepts the quest at the first talk. The greeting and friendly-answer ids
	/// differ from camp to camp, so they are passed in.
	/// </summary>
	void AcceptAtFirstTalk(string name, string greeting, string friendly)
	{
		WalkTo(Near);
		Hear(greeting, name);
		Choose(friendly);
		Hear("LookingAPrompt");
		Hear("PlayerRequestPage");
		Hear("LookingBPrompt");
		Choose("PlayerAcceptQuest1");
		Hear("OkPrompt");
		TalkEnds();
	}

	/// <summary>
	/// Ends a completing talk and waits for the page to be held up.
	/// </summary>
	void Reward()
	{
		Hear("RewardPrompt");
		TalkEnds();
		Assert.True(Host.RunUntil(() => HeldPage() != null, 2f));
	}

	[Fact]
	public void FindingReaganCompletesCampTwo()
	{
		// Assigned inside the scene builder, which runs during LoadCollectionLevel, so it is set
		// before its rotation is read.
		ReaganSS glancer = null;
		LoadCollectionLevel(2, () =>
		{
			SpawnReagan();
			// ReaganSS gets a 0.1 trigger at (4, 0, 4), well off the player's path from Away to
			// Near. The test only checks that it turns during the talk.
			glancer = Npc("ReaganSS", new Vector3(4, 0, 4), "idle", 0.1f).AddComponent<ReaganSS>();
		});
		Quaternion look = glancer.transform.rotation;
		WalkTo(Near);
		Hear("ReaganPrompt", "R.R.");
		Hear("PlayerTellReagan");
		Hear("ReaganInfoPrompt");
		Hear("PlayerAskReagan");
		Choose("PlayerReaganRespondWhat");
		Hear("ReaganInfo3Prompt");
		Hear("PlayerReaganGoodLuck");
		Hear("ReaganEndPrompt");
		TalkEnds();
		Assert.True(PlayerInfo.Camp2FoundReagan);
		Assert.NotEqual(look, glancer.transform.rotation);

		// Camp2FoundReagan carries over in PlayerInfo, so camp 2's leader offers
		// PlayerFoundReaganAlready1 in place of accepting.
		LoadCamp(2);
		WalkTo(Near);
		Hear("LeaderPrompt", "Larry");
		Choose("PlayerPromptResponse");
		Hear("LookingAPrompt");
		Hear("PlayerRequestPage");
		Hear("LookingBPrompt");
		Assert.Equal(Lines("PlayerRequestClarification", "PlayerFoundReaganAlready1"), Choose("PlayerFoundReaganAlready1"));
		Hear("InfoPrompt2");
		Hear("PlayerExplainAboutReagan");
		Reward();
		Assert.True(PlayerInfo.Camp2Completed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MeetingTheElderCompletesCampFour()
	{
		LoadCollectionLevel(4, () => SpawnElder());
		WalkTo(Near);
		Hear("ElderPrompt", "Papa VooDoo");
		Hear("PlayerTellElder");
		Hear("ElderInfoPrompt");
		Hear("PlayerAskElder");
		Hear("ElderInfo2Prompt");
		Choose("PlayerElderRespondOK");
		Hear("ElderEndPrompt");
		TalkEnds();
		Assert.True(PlayerInfo.Camp4Located);
		// A second approach gets only the familiar prompt.
		Approach();
		Hear("ElderFamiliarPrompt");
		TalkEnds();

		LoadCamp(4);
		WalkTo(Near);
		Hear("LeaderPrompt", "Cleveland");
		Choose("PlayerGreeting");
		Hear("LookingAPrompt");
		Hear("PlayerRequestPage");
		Hear("LookingBPrompt");
		Assert.Equal(Lines("PlayerRequestClarification", "PlayerCanCompleteAlready", "PlayerDenyQuest1"), Choose("PlayerCanCompleteAlready"));
		Reward();
		Assert.True(PlayerInfo.Camp4Completed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CampSixCountsEachBodyOnceAndCompletesAtThree()
	{
		LoadCamp(6);
		AcceptAtFirstTalk("Flint", "LeaderPrompt", "PlayerPromptResponse");
		Assert.True(PlayerInfo.Camp6Learned);

		// Bodies at x = -3 and x = 3 beside the origin and one at (0, 0, 4).
		Vector3[] at = { new Vector3(-3, 0, 0), new Vector3(3, 0, 0), new Vector3(0, 0, 4) };
		LoadCollectionLevel(6, () =>
		{
			foreach (Vector3 p in at)
				Body("Camper", p).AddComponent<DeadCamperScript>().CampLeader4Dialogue = Dialogue(6);
		});
		WalkTo(at[0]);
		Hear("PlayerFindFirstBody");
		TalkEnds();
		WalkTo(at[1]);
		Hear("PlayerFindSecondBody");
		TalkEnds();
		// Returning to the first body neither pauses the game nor raises the count, which stays at
		// 2.
		WalkTo(at[0]);
		Assert.False(PauseSystem.IsPaused);
		Assert.Equal(2, PlayerInfo.Camp6CampsFound);
		WalkTo(at[2]);
		Hear("PlayerFindThirdBody");
		TalkEnds();
		Assert.Equal(3, PlayerInfo.Camp6CampsFound);

		LoadCamp(6);
		WalkTo(Near);
		Hear("LeaderPrompt2", "Flint");
		Hear("PlayerFoundThree");
		Hear("InfoPrompt2");
		Hear("PlayerExplain");
		Reward();
		Assert.True(PlayerInfo.Camp6Completed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TouchingTheMissingCamperCompletesCampEight()
	{
		LoadCamp(8);
		AcceptAtFirstTalk("Jed", "LeaderGreeting", "PlayerGreeting");
		Assert.True(PlayerInfo.Camp8Learned);

		// The level loads twice. On the first visit, touching the camper plays PlayerFoundCamper;
		// on the second, touching it starts no talk.
		for (int visit = 0; visit < 2; visit++)
		{
			LoadCollectionLevel(8, () => Body("Camp8_Camper", new Vector3(0, 0, 2)).AddComponent<Camp8_DeadCamper>().CampLeader8Dialogue = Dialogue(8));
			// A second with no touch shows that the camper does not trigger by itself.
			Host.Run(1f);
			Assert.False(PauseSystem.IsPaused);
			WalkTo(Near);
			if (visit == 0)
			{
				Hear("PlayerFoundCamper");
				TalkEnds();
			}
			Assert.False(PauseSystem.IsPaused);
		}
		Assert.True(PlayerInfo.Camp8Located);

		LoadCamp(8);
		WalkTo(Near);
		Hear("LeaderPrompt2", "Jed");
		Assert.Equal(Lines("PlayerCanComplete", "PlayerCannotComplete"), Choose("PlayerCanComplete"));
		Reward();
		Assert.True(PlayerInfo.Camp8Completed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CampFifteenCompletesOnlyOnceContactIsMade()
	{
		LoadCamp(15);
		AcceptAtFirstTalk("Luke", "LeaderPrompt", "PlayerGreeting");
		Approach();
		Hear("LeaderPrompt2", "Luke");
		Hear("PlayerCannotComplete");
		Hear("LeaderKeepTrying");
		TalkEnds();
		Assert.False(PlayerInfo.Camp15Completed);

		// Contact is set directly. Before that, the leader's talk ran through PlayerCannotComplete
		// without asking for a choice.
		PlayerInfo.Camp15ContactMade = true;
		Approach();
		Hear("LeaderPrompt2");
		Hear("PlayerCanComplete");
		Hear("InfoPrompt2");
		Reward();
		Assert.True(PlayerInfo.Camp15Completed);
		Assert.Empty(Host.exceptions);
	}
}

public class LastLeaderTests : LeaderTest
{
	/// <summary>
	/// Camp 18's talk is heard line by line with no choices. Only the closing id differs, depending
	/// on how many pages the player has.
	/// </summary>
	void FixedExchange(string ending)
	{
		LoadCamp(18);
		WalkTo(Near);
		Hear("LeaderGreeting", "H.C. Matt");
		foreach (string id in new[] { "PlayerGreeting", "LookingAPrompt", "PlayerRequestPage", "LookingBPrompt", "PlayerRequestMoreInfo", "MoreInfo",
			"PlayerRequestBookName", "MoreInfo2", "PlayerRequestBookName2", "MoreInfo3", "PlayerRequestPageAgain", ending })
			Hear(id);
		TalkEnds();
		Assert.True(PlayerInfo.Camp18Completed);
		Assert.True(Host.RunUntil(() => HeldPage() != null, 2f));
	}

	/// <summary>
	/// Sets the static CampNCompleted property by reflection for every n from `from` to `to`
	/// inclusive; 2..17 marks 16 camps.
	/// </summary>
	static void CompleteCamps(int from, int to)
	{
		for (int n = from; n <= to; n++)
			typeof(PlayerInfo).GetProperty("Camp" + n + "Completed").SetValue(null, true);
	}

	[Fact]
	public void WithEveryPageTheLastLeaderCompletesTheJournalThenOnlyGreets()
	{
		CompleteCamps(2, 17);
		FixedExchange("MoreInfo4");
		PutPageAway();
		Approach();
		Hear("LeaderFamiliar");
		TalkEnds();
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void OneMissingPageGivesTheIncompleteEnding()
	{
		// Leaving camp 17 incomplete switches the ending line to MoreInfo4IncompletePages.
		CompleteCamps(2, 16);
		FixedExchange("MoreInfo4IncompletePages");
		Assert.Empty(Host.exceptions);
	}
}
