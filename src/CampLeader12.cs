/*
 * Drives a camp leader's talk with the player as a state machine of coroutines, where each
 * coroutine ends by setting State and calling NextState to start the next one. Idle waits for the
 * awareness event, pauses the game, then uses Camp12Completed and Camp12Learned to choose between
 * a thank-you, the greeting chain, or the short repeat prompt. The finish option is offered only
 * when the player holds at least four meds, and Reward moves exactly four into the donated total
 * and raises the journal-page player state. EndDialog hides both dialog boxes and unpauses before
 * each return to Idle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CampLeader12 : Character {

    public List<TextAsset> CampDialogues;
    /// <summary>
    /// Raised by the awareness event handler and read each frame in IdleState; EndDialog and entry
    /// to Idle reset it so a single approach triggers a single talk.
    /// </summary>
    private bool AwareOfPlayer;

    public DialogueSheetReader dialogue;
    /// <summary>
    /// NextState turns these names into method names, so the list and the coroutine names must stay
    /// in step.
    /// </summary>
    public enum State {Idle, LeaderGreeting, LeaderPrompt2, InfoPrompt, OkPrompt, NoPrompt, Reward};
    public State state;

    void OnEnable() {
        CharacterName = "T-Bone";
        CampLeader myLeader = gameObject.GetComponent<CampLeader>();
        // Reads the sheet list of the CampLeader component on this object, not this class's own
        // list, at CampSite minus two, so CampSite 3 uses entry 1.
        dialogue = new DialogueSheetReader(myLeader.CampDialogues[PlayerInfo.CampSite - 2]);
        NextState();
    }

    void PlayerEnteredAwareness(object sender, EventArgs ea) {
        AwareOfPlayer = true;
    }

    private void NextState() {
        // Reward becomes "RewardState"; StartCoroutine with a string finds the method of that name
        // on this component.
        string methodName = state.ToString() + "State";
        StartCoroutine(methodName);
    }

    IEnumerator IdleState() {
        anim.CrossFade("npcidle", 0.25f);
        anim["npcidle"].speed = 1.5f;
        AwareOfPlayer = false;
        // Subscribing only while idle means awareness events during a conversation do nothing.
        awareness.AwarenessEntered += new EventHandler(PlayerEnteredAwareness);
        while(state == State.Idle) {
            if(AwareOfPlayer) {
                // Left paused when routing to another state; that state's closing EndDialog
                // unpauses.
                PauseSystem.Pause();
                if(PlayerInfo.Camp12Completed) {
                    yield return StartCoroutine(TurnTo(Player_Selrora.Instance.transform));
                    yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderGrateful"), false));
                    // Stays in Idle; the thanks replays only after the player re-enters awareness.
                    EndDialog();
                }
                else if(!PlayerInfo.Camp12Learned) {
                    state = State.LeaderGreeting;
                }
                else {
                    state = State.LeaderPrompt2;
                }
            }
            yield return 0; 
        }
        // Removes the handler added on entry, since delegates for the same method and target
        // compare equal.
        awareness.AwarenessEntered -= new EventHandler(PlayerEnteredAwareness);
        NextState();
    }

    //LeaderGreeting
    //PlayerGreeting
    //LookingAPrompt
    //PlayerRequestPage
    //LookingBPrompt
    //PlayerRequestClarification / PlayerCanCompleteAlready / PlayerAcceptQuest1 / PlayerDenyQuest1
    IEnumerator LeaderGreetingState() {
        yield return StartCoroutine(TurnTo(Player_Selrora.Instance.gameObject));
        yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderGreeting"), false));
        // The choice comes back as an index into this array, and the picked text is matched
        // against sheet lines by value.
        string[] answers = new string[] {dialogue.Line("PlayerGreeting"), dialogue.Line("PlayerRude")};
        yield return StartCoroutine(PlayerDialog.Ask(answers, true));
        string answer = answers[PlayerDialog.AskResponse];
        if(answer == dialogue.Line("PlayerGreeting")) {
            yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingAPrompt"), false));
            yield return StartCoroutine(PlayerDialog.Say(dialogue.Line("PlayerRequestPage"), true));
            yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LookingBPrompt"), false));
            List<string> answerList = new List<string>();
            if(!PlayerInfo.Camp12Learned) {
                answerList.Add(dialogue.Line("PlayerRequestClarification"));
            }
            // With 4 or more meds the finish option replaces the accept option; with 3 the player
            // can only accept or decline.
            if(PlayerInfo.CampMedsHeld >= 4) {
                answerList.Add(dialogue.Line("PlayerCanCompleteAlready"));
            }
            else {
                answerList.Add(dialogue.Line("PlayerAcceptQuest1"));
            }
            answerList.Add(dialogue.Line("PlayerDenyQuest1"));
            answers = answerList.ToArray();
            yield return StartCoroutine(PlayerDialog.Ask(answers, true));
            // If the text matches no branch, state is unchanged and the greeting restarts.
            string retAnswer = answers[PlayerDialog.AskResponse];
            if(retAnswer == dialogue.Line("PlayerRequestClarification")) {
                state = State.InfoPrompt;
            }
            else if(retAnswer == dialogue.Line("PlayerCanCompleteAlready")) {
                state = State.Reward;
            }
            else if(retAnswer == dialogue.Line("PlayerAcceptQuest1")) {
                state = State.OkPrompt;
            }
            else if(retAnswer == dialogue.Line("PlayerDenyQuest1")) {
                state = State.NoPrompt;
            }
        }
        else if(answer == dialogue.Line("PlayerRude")) {
            EndDialog();
            state = State.Idle;
        }
        // The friendly path keeps the dialog open and paused for the chosen follow-up state.
        NextState();
    }

    //InfoPrompt
    //PlayerCanCompleteAlready2 / PlayerAcceptQuest2 / PlayerDenyQuest2
    IEnumerator InfoPromptState() {
        yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("InfoPrompt"), false));
        // From now on Idle sends the player to LeaderPrompt2 rather than the greeting.
        PlayerInfo.Camp12Learned = true;
        List<string> answerList = new List<string>();
        if(PlayerInfo.CampMedsHeld >= 4) {
            answerList.Add(dialogue.Line("PlayerCanCompleteAlready2"));
        }
        else {
            answerList.Add(dialogue.Line("PlayerAcceptQuest2"));
        }
        answerList.Add(dialogue.Line("PlayerDenyQuest2"));
        string[] answers = answerList.ToArray();
        yield return StartCoroutine(PlayerDialog.Ask(answers, true));
        string retAnswer = answers[PlayerDialog.AskResponse];
        if(retAnswer == dialogue.Line("PlayerCanCompleteAlready2")) {
            state = State.Reward;
        }
        else if(retAnswer == dialogue.Line("PlayerAcceptQuest2")) {
            state = State.OkPrompt;
        }
        else if(retAnswer == dialogue.Line("PlayerDenyQuest2")) {
            state = State.NoPrompt;
        }
        yield return 0;
        NextState();
    }

    //OkPrompt
    IEnumerator OkPromptState() {
        yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("OkPrompt"), false));
        // Accepting counts as learned even without the explanation.
        PlayerInfo.Camp12Learned = true;
        EndDialog();
        state = State.Idle;
        NextState();
    }

    //NoPrompt
    IEnumerator NoPromptState() {
        yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("NoPrompt"), false));
        // Camp12Learned is left unchanged here, so declining from the greeting brings the greeting
        // back next visit.
        EndDialog();
        state = State.Idle;
        NextState();
    }

    //LeaderPrompt2
    //PlayerCanComplete / PlayerCannotComplete
    IEnumerator LeaderPrompt2State() {
        yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderPrompt2"), false));
        List<string> answerList = new List<string>();
        // With fewer than 4 meds, PlayerCannotComplete is the only choice.
        if(PlayerInfo.CampMedsHeld >= 4) {
            answerList.Add(dialogue.Line("PlayerCanComplete"));
        }
        answerList.Add(dialogue.Line("PlayerCannotComplete"));
        string[] answers = answerList.ToArray();
        yield return StartCoroutine(PlayerDialog.Ask(answers, true));
        string retAnswer = answers[PlayerDialog.AskResponse];
        if(retAnswer == dialogue.Line("PlayerCanComplete")) {
            state = State.Reward;
        }
        else if(retAnswer == dialogue.Line("PlayerCannotComplete")) {
            yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("LeaderKeepTrying"), false));
            EndDialog();
            state = State.Idle;
        }
        yield return 0;
        NextState();
    }

    //Reward
    IEnumerator RewardState() {
        yield return StartCoroutine(NPCDialog.Say(this, dialogue.Line("RewardPrompt"), false));
        // Uses the count test made when the option was built; 5 meds leave 1 and add 4 to the
        // donated total.
        PlayerInfo.CampMedsHeld -= 4;
        PlayerInfo.TotalMedsDonated += 4;
        PlayerInfo.Camp12Completed = true;
        EndDialog();
        // Set after EndDialog, so the page hand-off starts with the game unpaused.
        Player_Selrora.Instance.state = Player_Selrora.State.GotJournalPage;
        state = State.Idle;
        NextState();
    }

    /// <summary>
    /// Clears AwareOfPlayer, hides both dialogs and undoes the pause taken in IdleState.
    /// </summary>
    void EndDialog() {
        AwareOfPlayer = false;
        NPCDialog.Hide();
        PlayerDialog.Hide();
        PauseSystem.UnPause();
    }
}
