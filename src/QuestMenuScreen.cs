/*
 * Builds and refreshes a five-slot daily quest panel from the shared QuestManager singleton, and
 * drives the quest button's progress display and reward unlocking from the same pass. UpdateQuests
 * runs when the panel is enabled and then about every 101 frames from Update. For each active
 * quest slot it writes the target and progress text, picks a red, orange or green sprite, and adds
 * to the manager's total and completed action-item counters. It also resets or advances the
 * manager's on-screen notification timer, announcing a slot once when it first completes and
 * otherwise rotating through unfinished slots. When no active quest is below its target, it sets
 * the manager's reward flag, which makes every later UpdateQuests call return at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// Quest slot widgets are numbered 1 to 5 and are bound to slot indices 0 to 4 of
/// QuestManager.instance.currentActiveQuests in the order UpdateQuests adds them to the lists
/// below.
/// </summary>
public class QuestMenuScreen : MonoBehaviour {
    /// <summary>
    /// Description labels per slot; UpdateQuests writes text such as "Hire 3 new Soldiers" here,
    /// and the rotating notification later reads this text back.
    /// </summary>
    public Text quest1Des;
    public Text quest2Des;
    public Text quest3Des;
    public Text quest4Des;
    public Text quest5Des;

    /// <summary>
    /// Status labels per slot showing either "progress/target" or "COMPLETED"; the rotating
    /// notification appends this text after the description.
    /// </summary>
    public Text quest1Status;
    public Text quest2Status;
    public Text quest3Status;
    public Text quest4Status;
    public Text quest5Status;

    /// <summary>
    /// Shows the day as a 1-based number, so the manager's day 0 appears as "Day Num:1".
    /// </summary>
    public Text dayNum;
   
    /// <summary>
    /// Per-slot indicator images whose sprite is swapped to show quest state, rather than their
    /// colour being tinted.
    /// </summary>
    public Image questImage1;
    public Image questImage2;
    public Image questImage3;
    public Image questImage4;
    public Image questImage5;

	/// <summary>
	/// Only the sprites of these three images are used, copied onto the slot images: red for no
	/// progress, orange for partial progress, green for a completed quest.
	/// </summary>
	public Image greenImage;
	public Image orangeImage;
	public Image redImage;

    /// <summary>
    /// Frame counter for Update; UpdateQuests runs once it goes past 100, after which it restarts.
    /// </summary>
    int count;

    /// <summary>
    /// Lists filled on the first UpdateQuests call so each slot index i maps to the i-th
    /// description, status and image. All three are filled together, so checking one for emptiness
    /// covers the others.
    /// </summary>
    List<Text> questDescriptions = new List<Text>();
    List<Text> questStats = new List<Text>();
    List<Image> questImages = new List<Image>();

    /// <summary>
    /// Reused across calls to build the percentage label; UpdateQuests clears it before each use.
    /// </summary>
    StringBuilder sb = new StringBuilder();

    /// <summary>
    /// Closes the panel by playing the button click sound and then starting the slide-out
    /// animation. This needs a PanelMoveInMoveOutAnimation on the same GameObject, because
    /// GetComponent looks only there.
    /// </summary>
    public void RemoveQuestMenu() {
        SoundManager.instance.PlayButtonClickSFX();
        gameObject.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
    }

	void Awake () 
	{
		
	}
    void Start ()
    {
        
	
	}


    /// <summary>
    /// Scratch list reused by UpdateQuests to collect the indices of unfinished slots before one is
    /// picked at random for the notification.
    /// </summary>
    List<int> indices = new List<int>();

   

    /// <summary>
    /// Recomputes every slot's text, sprite and counters from the manager's per-day targets and
    /// live progress getters. It then either unlocks the day's reward, or, if the notification
    /// timer has run out, shows an unfinished quest. It finishes by writing the overall percentage
    /// to the quest button. All state is kept on QuestManager.instance, so the manager must exist
    /// before this runs.
    /// </summary>
    public void UpdateQuests()
    {
        // Once the day's reward has been enabled (at the end of this method, when nothing is left
        // unfinished), refreshing stops; the panel keeps its last text until that flag is cleared.
        if (QuestManager.instance.enableRewardForTheDay) return;

        // GetCurrentDayNumber is zero-based; adding 1 gives the number the player sees.
        dayNum.text = "Day Num:" + (QuestManager.instance.GetCurrentDayNumber()+1).ToString();
        // Lazy setup: the slot lists start empty, so the first call binds the inspector-assigned
        // widgets in slot order 1 to 5. Later calls skip this and reuse the same entries.
        if (questDescriptions.Count == 0) {
            questDescriptions.Add(quest1Des);
            questDescriptions.Add(quest2Des);
            questDescriptions.Add(quest3Des);
            questDescriptions.Add(quest4Des);
            questDescriptions.Add(quest5Des);
            questStats.Add(quest1Status);
            questStats.Add(quest2Status);
            questStats.Add(quest3Status);
            questStats.Add(quest4Status);
            questStats.Add(quest5Status);
            questImages.Add(questImage1);
            questImages.Add(questImage2);
            questImages.Add(questImage3);
            questImages.Add(questImage4);
            questImages.Add(questImage5);
        }

        // Index into the per-day target arrays (questHireNewSoldierCount and the rest), so each of
        // those arrays needs an entry for the current day.
        int currentDayNumber = QuestManager.instance.GetCurrentDayNumber();
        // Both counters are rebuilt from scratch on every call by the += lines in the loop.
        // Without this reset they would keep growing across refreshes and inflate the percentage.
        QuestManager.instance.totalActionItems = 0;
        QuestManager.instance.completedActionItems = 0;

        // Despite its name, this ends up true when at least one active slot is still below its
        // target. It stays false when every slot is complete, and also when currentActiveQuests is
        // empty.
        bool updateQuestCompletedStatus = false;
        // Slot i of currentActiveQuests drives widget i and questCompleteStatus[i], so
        // currentActiveQuests is expected to hold no more than five entries and to line up with
        // questCompleteStatus.
        for (int i = 0; i < QuestManager.instance.currentActiveQuests.Count; i++) {
           
            switch (QuestManager.instance.currentActiveQuests[i]) {
               
                // Each of the eleven cases below follows the same pattern with its own target
                // array and progress getter. It adds the day's target to the total and writes the
                // description. Then, if progress is below the target, it shows "progress/target",
                // adds the progress, sets the pending flag and picks red or orange. Otherwise it
                // shows COMPLETED in green, adds the target, and announces the completion once.
                case QuestManager.QUEST_ID.QUEST_HIRE_NEW_SOLDIER:
                    // The target counts toward the total whether or not the quest is done, so the
                    // percentage is measured against the sum of all slot targets.
                    QuestManager.instance.totalActionItems += QuestManager.instance.questHireNewSoldierCount[currentDayNumber];

                    questDescriptions[i].text = "Hire " + QuestManager.instance.questHireNewSoldierCount[currentDayNumber] + " new Soldiers";
                    // Strict less-than: progress equal to the target already counts as complete,
                    // so with a target of 3, progress 3 takes the COMPLETED branch.
                    if (QuestManager.instance.GetHireNewSoliderCount() < QuestManager.instance.questHireNewSoldierCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetHireNewSoliderCount().ToString() + "/" + QuestManager.instance.questHireNewSoldierCount[currentDayNumber].ToString();
                        // Partial progress counts toward the completed total; for example, 1 of 3
                        // hires adds 1 here and 3 to the total.
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetHireNewSoliderCount();
                        // Keeps the day open, which blocks the reward branch after the loop.
                        updateQuestCompletedStatus = true;
                        // Zero progress shows red and any progress short of the target shows
                        // orange; for example, with a target of 3, values 1 and 2 both show
                        // orange.
                        if (QuestManager.instance.GetHireNewSoliderCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}

                    }
                    else {
                        // Completed quests show the fixed word instead of a fraction, so
                        // over-delivery such as 5 of 3 is never displayed.
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        // Adds the target, not the actual count, so going past the target cannot
                        // push completed above total; for example, 5 hires against a target of 3
                        // still adds 3.
                        QuestManager.instance.completedActionItems += QuestManager.instance.questHireNewSoldierCount[currentDayNumber];
                        // questCompleteStatus[i] is the once-only latch for this slot: the "-DONE"
                        // announcement fires on the first refresh that sees the quest complete,
                        // and later refreshes skip it.
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            // Restarting the timer with a threshold of 3 keeps the "-DONE" message
                            // up until elapsedTimeForQuestOnScreen passes 3. After that, the
                            // rotation branch near the end of this method may replace it and raise
                            // the threshold to 12.
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Hire " + QuestManager.instance.questHireNewSoldierCount[currentDayNumber] + " new Soldiers -DONE");
                        }
                    }
                    break;

                // Same flow as the hire case, using questUpgradeSoldierCount and
                // GetUpgradeSoliderCount.
                case QuestManager.QUEST_ID.QUEST_UPGRADE_SOLDIER:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questUpgradeSoldierCount[currentDayNumber];
                    questDescriptions[i].text = "Upgrade " + QuestManager.instance.questUpgradeSoldierCount[currentDayNumber] + " Soldiers";
                    if (QuestManager.instance.GetUpgradeSoliderCount() < QuestManager.instance.questUpgradeSoldierCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetUpgradeSoliderCount().ToString() + "/" + QuestManager.instance.questUpgradeSoldierCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetUpgradeSoliderCount();
                        updateQuestCompletedStatus = true;
                        if (QuestManager.instance.GetUpgradeSoliderCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                        
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questUpgradeSoldierCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Upgrade " + QuestManager.instance.questUpgradeSoldierCount[currentDayNumber] + " Soldiers -DONE");
                        }
                    }
                    break;

                // Same flow using the dismiss target array and GetDismissSoliderCount.
                case QuestManager.QUEST_ID.QUEST_DISMISS_SOLDIER:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questDismissSoldierCount[currentDayNumber];
                    questDescriptions[i].text = "Dismiss " + QuestManager.instance.questDismissSoldierCount[currentDayNumber] + " Soldiers";

                    if (QuestManager.instance.GetDismissSoliderCount() < QuestManager.instance.questDismissSoldierCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetDismissSoliderCount().ToString() + "/" + QuestManager.instance.questDismissSoldierCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetDismissSoliderCount();
                        updateQuestCompletedStatus = true;
                        if (QuestManager.instance.GetDismissSoliderCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                       
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questDismissSoldierCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Dismiss " + QuestManager.instance.questDismissSoldierCount[currentDayNumber] + " Soldiers -DONE");
                        }
                    }
                    break;

                // Same flow using the revive target array and GetReviveSoliderCount.
                case QuestManager.QUEST_ID.QUEST_REVIVE_SOLDIER:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questReviveSoldierCount[currentDayNumber];

                    questDescriptions[i].text = "Revive " + QuestManager.instance.questReviveSoldierCount[currentDayNumber] + " Soldiers";
                    if (QuestManager.instance.GetReviveSoliderCount() < QuestManager.instance.questReviveSoldierCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetReviveSoliderCount().ToString() + "/" + QuestManager.instance.questReviveSoldierCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetReviveSoliderCount();
                        updateQuestCompletedStatus = true;
                        if (QuestManager.instance.GetReviveSoliderCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                        
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questReviveSoldierCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Revive " + QuestManager.instance.questReviveSoldierCount[currentDayNumber] + " Soldiers -DONE");
                        }
                    }
                    break;

                // Same flow using the heal target array and GetHealSoliderCount.
                case QuestManager.QUEST_ID.QUEST_HEAL_SOLDIER:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questHealSoldierCount[currentDayNumber];

                    questDescriptions[i].text = "Heal " + QuestManager.instance.questHealSoldierCount[currentDayNumber] + " Soldiers";
                    if (QuestManager.instance.GetHealSoliderCount() < QuestManager.instance.questHealSoldierCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetHealSoliderCount().ToString() + "/" + QuestManager.instance.questHealSoldierCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetHealSoliderCount();
                        updateQuestCompletedStatus = true;
                        if (QuestManager.instance.GetHealSoliderCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                       
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questHealSoldierCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Heal " + QuestManager.instance.questHealSoldierCount[currentDayNumber] + " Soldiers -DONE");
                        }
                    }
                    break;




                // Same flow, but progress comes from GetCollectDroneRewardCount and the text
                // refers to drone rewards instead of soldiers.
                case QuestManager.QUEST_ID.QUEST_COLLECT_DRONE_REWARD:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questCollectDroneRewardCount[currentDayNumber];
                    questDescriptions[i].text = "Collect " + QuestManager.instance.questCollectDroneRewardCount[currentDayNumber] + " drone rewards";
                    if (QuestManager.instance.GetCollectDroneRewardCount() < QuestManager.instance.questCollectDroneRewardCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetCollectDroneRewardCount().ToString() + "/" + QuestManager.instance.questCollectDroneRewardCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetCollectDroneRewardCount();
                        updateQuestCompletedStatus = true;
                       
                        if (QuestManager.instance.GetCollectDroneRewardCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questCollectDroneRewardCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Collect " + QuestManager.instance.questCollectDroneRewardCount[currentDayNumber] + " drone rewards -DONE");
                        }
                    }
                    break;

                // Same flow using questKillMinionCount and GetKillMinionCount.
                case QuestManager.QUEST_ID.QUEST_KILL_MINION:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questKillMinionCount[currentDayNumber];
                    questDescriptions[i].text = "Kill " + QuestManager.instance.questKillMinionCount[currentDayNumber] + " minions";
                    if (QuestManager.instance.GetKillMinionCount() < QuestManager.instance.questKillMinionCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetKillMinionCount().ToString() + "/" + QuestManager.instance.questKillMinionCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetKillMinionCount();
                        updateQuestCompletedStatus = true;
                        if (QuestManager.instance.GetKillMinionCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questKillMinionCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Kill " + QuestManager.instance.questKillMinionCount[currentDayNumber] + " minions -DONE");
                        }
                    }
                    break;

                // Boss kills have their own target array and getter, separate from the fight-boss
                // case below, so a fight and a kill are counted independently.
                case QuestManager.QUEST_ID.QUEST_KILL_BOSS:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questKillBossCount[currentDayNumber];

                    questDescriptions[i].text = "Kill " + QuestManager.instance.questKillBossCount[currentDayNumber] + " Bosses";
                    if (QuestManager.instance.GetKillBossCount() < QuestManager.instance.questKillBossCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetKillBossCount().ToString() + "/" + QuestManager.instance.questKillBossCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetKillBossCount();
                        updateQuestCompletedStatus = true;
                        if (QuestManager.instance.GetKillBossCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questKillBossCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Kill " + QuestManager.instance.questKillBossCount[currentDayNumber] + " Bosses -DONE");
                        }
                    }
                    break;

                // Counts boss fights through GetFightBossCount, independent of the kill-boss count
                // above.
                case QuestManager.QUEST_ID.QUEST_FIGHT_BOSS:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questFightBossCount[currentDayNumber];
                    questDescriptions[i].text = "Fight " + QuestManager.instance.questFightBossCount[currentDayNumber] + " bosses";
                    if (QuestManager.instance.GetFightBossCount() < QuestManager.instance.questFightBossCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetFightBossCount().ToString() + "/" + QuestManager.instance.questFightBossCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetFightBossCount();
                        updateQuestCompletedStatus = true;
                        if (QuestManager.instance.GetFightBossCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questFightBossCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Fight " + QuestManager.instance.questFightBossCount[currentDayNumber] + " bosses -DONE");
                        }
                    }
                    break;

                // Same flow using the leave-boss-fight target array and getter.
                case QuestManager.QUEST_ID.QUEST_LEAVE_BOSS_FIGHT:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questLeaveBossFightCount[currentDayNumber];
                    questDescriptions[i].text = "Leave " + QuestManager.instance.questLeaveBossFightCount[currentDayNumber] + " Boss fights";
                    if (QuestManager.instance.GetLeaveBossFightCount() < QuestManager.instance.questLeaveBossFightCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetLeaveBossFightCount().ToString() + "/" + QuestManager.instance.questLeaveBossFightCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetLeaveBossFightCount();
                        updateQuestCompletedStatus = true;
                        if (QuestManager.instance.GetLeaveBossFightCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questLeaveBossFightCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Leave " + QuestManager.instance.questLeaveBossFightCount[currentDayNumber] + " Boss fights -DONE");
                        }
                    }
                    break;

                // Same flow using questRehireSoldierCount and GetRehireSoldierCount; a quest ID
                // with no case here is skipped and contributes nothing to the totals or its slot's
                // widgets.
                case QuestManager.QUEST_ID.QUEST_REHIRE_SOLDIER:
                    QuestManager.instance.totalActionItems += QuestManager.instance.questRehireSoldierCount[currentDayNumber];
                    questDescriptions[i].text = "Rehire " + QuestManager.instance.questRehireSoldierCount[currentDayNumber] + " Soldiers";
                    if (QuestManager.instance.GetRehireSoldierCount() < QuestManager.instance.questRehireSoldierCount[currentDayNumber]) {
                        questStats[i].text = QuestManager.instance.GetRehireSoldierCount().ToString() + "/" + QuestManager.instance.questRehireSoldierCount[currentDayNumber].ToString();
                        QuestManager.instance.completedActionItems += QuestManager.instance.GetRehireSoldierCount();
                        updateQuestCompletedStatus = true;
                        if (QuestManager.instance.GetRehireSoldierCount() == 0) {
							questImages[i].sprite = redImage.sprite;
						}
						else {
							questImages[i].sprite = orangeImage.sprite;
						}
                    }
                    else {
                        questStats[i].text = "COMPLETED";
						questImages[i].sprite = greenImage.sprite;
                        QuestManager.instance.completedActionItems += QuestManager.instance.questRehireSoldierCount[currentDayNumber];
                        if (QuestManager.instance.questCompleteStatus[i] == false) {
                            QuestManager.instance.questCompleteStatus[i] = true;
                            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;
                            QuestManager.instance.TARGET_ELAPSED_TIME = 3f;
                            QuestManager.instance.UpdateQuestOnScreen("Rehire " + QuestManager.instance.questRehireSoldierCount[currentDayNumber] + " Soldiers -DONE");
                        }
                    }
                    break;
            }
        }

        // Nothing is pending for the day. The reward flag is set first so that later calls return
        // at the top, and the rotating quest notification is removed before the day's reward is
        // offered.
        if (updateQuestCompletedStatus == false) {
            QuestManager.instance.enableRewardForTheDay = true;
            QuestManager.instance.RemoveQuestNotificationOnScreen();
            // Days 0 through 6 each have their own reward method. For any other day number the
            // flag is still set and the notification removed, but no reward method is called.
            if (QuestManager.instance.GetCurrentDayNumber() == 0) {
                QuestManager.instance.questRewardScreen.EnableDay0Reward();
            }
            else if (QuestManager.instance.GetCurrentDayNumber() == 1) {
                QuestManager.instance.questRewardScreen.EnableDay1Reward();
            }
            else if (QuestManager.instance.GetCurrentDayNumber() == 2) {
                QuestManager.instance.questRewardScreen.EnableDay2Reward();
            }
            else if (QuestManager.instance.GetCurrentDayNumber() == 3) {
                QuestManager.instance.questRewardScreen.EnableDay3Reward();
            }
            else if (QuestManager.instance.GetCurrentDayNumber() == 4) {
                QuestManager.instance.questRewardScreen.EnableDay4Reward();
            }
            else if (QuestManager.instance.GetCurrentDayNumber() == 5) {
                QuestManager.instance.questRewardScreen.EnableDay5Reward();
            }
            else if (QuestManager.instance.GetCurrentDayNumber() == 6) {
                QuestManager.instance.questRewardScreen.EnableDay6Reward();
            }
        }
        else if (QuestManager.instance.elapsedTimeForQuestOnScreen > QuestManager.instance.TARGET_ELAPSED_TIME) {
            QuestManager.instance.elapsedTimeForQuestOnScreen = 0;

            // Rebuilt on every rotation so it reflects the latest completion latches set in the
            // loop above.
            indices.Clear();

            // This scans questCompleteStatus rather than currentActiveQuests, so only slots whose
            // once-only latch is still unset are candidates.
            for (int i = 0; i < QuestManager.instance.questCompleteStatus.Count; i++) {
                if (QuestManager.instance.questCompleteStatus[i] == false) {
                    indices.Add(i);
                }
            }

            // If every latch is already set, no new text is shown; the timer is still restarted
            // and the threshold moved to 12 below.
            if (indices.Count > 0) {
                // Random.Range with integer arguments excludes the upper bound, so this picks
                // uniformly from the candidates. For example, with candidates [0, 2, 4], Range(0,
                // 3) yields 0, 1 or 2, which maps to slot 0, 2 or 4.
                int randomIndex = indices[Random.Range(0, indices.Count)];
                // Reuses the description and status text written earlier in this call, giving for
                // example "Kill 5 minions - 2/5".
                string text = questDescriptions[randomIndex].text + " - " + questStats[randomIndex].text;
                QuestManager.instance.UpdateQuestOnScreen(text);
            }

            // Reminders rotate on the longer threshold of 12. A completion announcement in the
            // loop sets the threshold back to 3.
            QuestManager.instance.TARGET_ELAPSED_TIME = 12;
        }

        // Rounds up to a whole percent. For example, targets 3 and 2 give a total of 5; progress 1
        // plus a completed 2 gives 3, so 3/5 is 60. With 1 of 3, the result is 33.3, which rounds
        // up to 34.
        QuestManager.instance.questCompletedPercetage = Mathf.CeilToInt(((float)QuestManager.instance.completedActionItems / (float)QuestManager.instance.totalActionItems) * 100);
        // The button's fill runs from 0 to 1, so the whole-number percentage is scaled back down;
        // 60 becomes 0.6.
        QuestManager.instance.questButtonImage.fillAmount = (QuestManager.instance.questCompletedPercetage / 100f);

        // Clears the shared builder so the label holds only this call's value, such as "60%", and
        // not text left from earlier calls.
        sb.Remove(0, sb.Length);
        sb.Append(QuestManager.instance.questCompletedPercetage.ToString());
        sb.Append("%");
        QuestManager.instance.questButtonPercentage.text = sb.ToString();

    }

    /// <summary>
    /// Refreshes as soon as the panel becomes active, so it never first shows stale values while
    /// waiting for the Update counter.
    /// </summary>
    void OnEnable() {
        UpdateQuests();
    }

	/// <summary>
	/// Starting from count 0, the check first passes on the frame count reaches 101. After the
	/// reset and increment, count is 1, so later refreshes come every 101 frames. This runs only
	/// while the component is enabled and its GameObject is active.
	/// </summary>
	void Update ()
    {
        if (count > 100) {
            count = 0;
            UpdateQuests();
        }
        count++;
	}
}
