/*
 * Drives one achievement row in a Unity UI. The row has five tiers, and `achId` picks which game
 * statistic is measured and which text template is used. Two counters are kept in PlayerPrefs and
 * cached on the instance. The "NOTIFICATION" counter counts tiers whose threshold has been reached
 * and announced, and `CheckForUnlock` advances it. The "Level_" counter counts tiers already
 * claimed, and `ClaimPressed` advances it. `Configure` runs on enable and after each claim. It
 * reads the claimed level to render the current tier's title, progress text, fill bar, reward and
 * claim button. The stars follow the unlocked count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BigNumbers;
using IronGiant;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

/// <summary>
/// One instance per achievement row. The inspector must wire every UI reference, and both lists
/// must hold a value for each tier index used below.
/// </summary>
public class Achievement : MonoBehaviour
{
    /// <summary>
    /// Selects the branch in `Configure`, `CheckForUnlock` and `ClaimPressed`. Its enum name also
    /// forms both PlayerPrefs keys, so renaming an enum member orphans saved progress.
    /// </summary>
    public AchievementsManager.ACHIEVEMENT_ID achId;
    public Text title;

    /// <summary>
    /// These five images are lit in order by `AdjustStars`, one per unlocked tier.
    /// </summary>
    public Image star1;
    public Image star2;
    public Image star3;
    public Image star4;
    public Image star5;
    /// <summary>
    /// Tier thresholds, indexed 0 to 4 by either the claimed level or the unlocked count. Indexes
    /// up to 4 are read, so the list needs at least five entries.
    /// </summary>
    public List<BigInteger> mainNumbersBigIntegers;
    /// <summary>
    /// Tier rewards, indexed by the claimed level. They are read only while that level is below 5.
    /// </summary>
    public List<BigInteger> rewards;
    /// <summary>
    /// Set by `Configure` when the current tier's threshold is met. Only `ClaimPressed` clears it,
    /// just before it advances the level.
    /// </summary>
    private bool isReadyForClaim;

    public Text claimText;
    public Image claimButton;
    public Image progressFillBar;

    public Text progressBarText;
    public Text rewardAmountText;

    /// <summary>
    /// An active overlay stands for a disabled claim button. `EnableClaimButton` and
    /// `DisableClaimButton` only toggle this object.
    /// </summary>
    public Image claimButtonOverlay;

    Color DISABLE_COLOR = new Color(90f / 255f, 90f / 255f, 90f / 255f, 1);
    /// <summary>
    /// Shared scratch builder for every title and tag string. Each use first empties it with
    /// Remove(0, Length), so earlier text never leaks into a new string.
    /// </summary>
    StringBuilder sb = new StringBuilder();
    /// <summary>
    /// A value of -1 means not yet loaded; `GetLevel` reads PlayerPrefs once and then serves this
    /// cache.
    /// </summary>
    int currentLevel = -1;
    /// <summary>
    /// Same lazy -1 sentinel for the unlocked-tier count, loaded by `GetNotificationCounter`.
    /// </summary>
    int notificationCounter = -1;
    /// <summary>
    /// Stays empty until one of the notification accessors first builds the key from `achId`.
    /// </summary>
    string notificationKey = string.Empty;
    
    /// <summary>
    /// The row is rebuilt each time it becomes active, so stats that changed while the panel was
    /// hidden show up when it opens.
    /// </summary>
    void OnEnable()
    {
        Configure();
    }

    /// <summary>
    /// Hiding the overlay is what makes the button look claimable. `isReadyForClaim` is what
    /// actually gates `ClaimPressed`.
    /// </summary>
    void EnableClaimButton()
    {
        claimButtonOverlay.gameObject.SetActive(false);
    }

    void DisableClaimButton()
    {
        claimButtonOverlay.gameObject.SetActive(true);
    }

    /// <summary>
    /// Renders the row for the next unclaimed tier. The index is `GetLevel()`, the count of claimed
    /// tiers. Below 5, that index selects the threshold and reward and the stat is compared with
    /// it. At 5 or more, the row shows the last threshold, index level-1, as "Completed". The eight
    /// cases differ only in the stat source, the wording and whether numbers go through
    /// `GeneralManager.ConvertBigIntegerToString` or plain `ToString`.
    /// </summary>
    void Configure()
    {
        switch (achId)
        {
            #region KILL_XX_ROBOTS
            case AchievementsManager.ACHIEVEMENT_ID.KILL_XX_ROBOTS:
                // Stars follow the unlocked count, not the claimed level, so they can light before
                // the reward is claimed.
                AdjustStars();
                // A value of 5 means all tiers are claimed. Any lower level still has a threshold
                // and reward at its index.
                if (GetLevel() < 5)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Kill ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    sb.Append(" robots");
                    title.text = sb.ToString();

                    sb.Remove(0, sb.Length);
                    // Clamps the numerator so progress never reads past the target. With 120 kills
                    // against a target of 100 the text is "100/100"; with 30 kills it is "30/100".
                    if (AchievementsManager.instance.GetTotalRobotsKillCounter() >= mainNumbersBigIntegers[GetLevel()])
                    {
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    }
                    else
                    {
                        sb.Append(AchievementsManager.instance.GetTotalRobotsKillCounter().ToString());
                    }                  
                    sb.Append("/");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    progressBarText.text = sb.ToString();
                    // The reward for the tier now shown, the same index `ClaimPressed` pays out
                    // before it raises the level.
                    rewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]);

                    // Ready when the stat has reached the threshold; equality counts. The fill bar
                    // is forced to full width, because the ratio would exceed 1 past the target.
                    if (mainNumbersBigIntegers[GetLevel()] <= AchievementsManager.instance.GetTotalRobotsKillCounter())
                    {
                        isReadyForClaim = true;
                        EnableClaimButton();
                        progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                    else
                    {
                        // Not ready: the button stays covered and the bar's x scale shows the
                        // fraction reached, with y and z left as they are.
                        DisableClaimButton();
                        BigNumber left = new BigNumber(AchievementsManager.instance.GetTotalRobotsKillCounter().ToString());
                        BigNumber right = new BigNumber(mainNumbersBigIntegers[GetLevel()].ToString());                   
                        // Computes current divided by target as current times the target to the
                        // power -1 in arbitrary precision. The result is then turned into a float
                        // through its full string, parsed with the invariant culture so "." is the
                        // decimal separator on every locale. For 30 of 100: 30 × 0.01 = 0.3, so
                        // the x scale is 0.3.
                        float normalizedValue = (float)Convert.ToDecimal((left * right.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
                        progressFillBar.rectTransform.localScale = new Vector3(normalizedValue, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                }
                else
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Kill ");
                    // At level 5 this reads index 4, the final threshold, because index 5 has no
                    // entry.
                    sb.Append(mainNumbersBigIntegers[GetLevel()-1].ToString());
                    sb.Append(" robots");
                    title.text = sb.ToString();

                    // A finished achievement keeps its button covered and its bar full, and it
                    // shows no reward text update.
                    DisableClaimButton();
                    progressBarText.text = "Completed";
                    progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                }
                break;
            #endregion
            #region COLLECT_XX_IRON
            // The coin achievement measures `GetTotalIronBigInteger`. Its thresholds, progress and
            // rewards are formatted through `ConvertBigIntegerToString`, not raw digits.
            case AchievementsManager.ACHIEVEMENT_ID.COLLECT_XX_IRON:
                AdjustStars();
                if (GetLevel() < 5)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Collect ");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    sb.Append(" Coins");
                    title.text = sb.ToString();
                    sb.Remove(0, sb.Length);
                    // Same clamp as the robot branch. When the total is at or past the target it
                    // shows the formatted target, otherwise the total.
                    if (GeneralManager.instance.GetTotalIronBigInteger() >= mainNumbersBigIntegers[GetLevel()])
                    {
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    }
                    else
                    {
                        // The current amount comes from `GeneralManager`'s own string getter
                        // rather than from converting the BigInteger compared above.
                        sb.Append(GeneralManager.instance.GetTotalIronString());
                    }
                    sb.Append("/");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    progressBarText.text = sb.ToString();
                    rewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]);

                    if (mainNumbersBigIntegers[GetLevel()] <= GeneralManager.instance.GetTotalIronBigInteger())
                    {
                        isReadyForClaim = true;
                        EnableClaimButton();
                        progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                    else
                    {
                        DisableClaimButton();
                        BigNumber left = new BigNumber(GeneralManager.instance.GetTotalIronBigInteger().ToString());
                        BigNumber right = new BigNumber(mainNumbersBigIntegers[GetLevel()].ToString());
                        float normalizedValue = (float)Convert.ToDecimal((left * right.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
                        progressFillBar.rectTransform.localScale = new Vector3(normalizedValue, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                }
                else
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Collect ");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()-1]));
                    sb.Append(" Coins");
                    title.text = sb.ToString();

                    DisableClaimButton();
                    progressBarText.text = "Completed";
                    progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                }
                break;
            #endregion
            #region REACH_XX_LEADER_LEVEL
            // The stat here is `Player.instance.GetPlayerLevel()`, shown as raw digits.
            case AchievementsManager.ACHIEVEMENT_ID.REACH_XX_LEADER_LEVEL:
                AdjustStars();
                if (GetLevel() < 5)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Reach ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    sb.Append(" Leader Level");
                    title.text = sb.ToString();

                    sb.Remove(0, sb.Length);
                    // The clamp is written the other way round from the robot branch but gives the
                    // same text. A value at or below the target is shown as is; anything above
                    // shows the target. On equality both forms print the same number.
                    if (Player.instance.GetPlayerLevel() <= mainNumbersBigIntegers[GetLevel()])
                    {
                        sb.Append(Player.instance.GetPlayerLevel().ToString());
                    }
                    else
                    {
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    }
                    sb.Append("/");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    progressBarText.text = sb.ToString();
                    rewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]);

                    if (mainNumbersBigIntegers[GetLevel()] <= Player.instance.GetPlayerLevel())
                    {
                        isReadyForClaim = true;
                        EnableClaimButton();
                        progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                    else
                    {
                        DisableClaimButton();
                        BigNumber left = new BigNumber(Player.instance.GetPlayerLevel().ToString());
                        BigNumber right = new BigNumber(mainNumbersBigIntegers[GetLevel()].ToString());
                        float normalizedValue = (float)Convert.ToDecimal((left * right.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
                        progressFillBar.rectTransform.localScale = new Vector3(normalizedValue, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                }
                else
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Reach ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()-1].ToString());
                    sb.Append(" Leader Level");
                    title.text = sb.ToString();
                    DisableClaimButton();
                    progressBarText.text = "Completed";
                    progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                }
                break;
            #endregion
            #region REACH_XX_TAP_DAMAGE
            // Tap damage is read from `Leader`: the BigInteger getter drives the comparison, and
            // its string getter supplies the displayed current value.
            case AchievementsManager.ACHIEVEMENT_ID.REACH_XX_TAP_DAMAGE:
                AdjustStars();
                if (GetLevel() < 5)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Reach ");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    sb.Append(" Tap Damage");
                    title.text = sb.ToString();

                    sb.Remove(0, sb.Length);
                    if (Leader.instance.GetCurrentTapDamageBigInteger() <= mainNumbersBigIntegers[GetLevel()])
                    {
                        sb.Append(Leader.instance.GetCurrentTapDamageString());
                    }
                    else
                    {
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    }                 
                    sb.Append("/");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    progressBarText.text = sb.ToString();
                    rewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]);

                    if (mainNumbersBigIntegers[GetLevel()] <= Leader.instance.GetCurrentTapDamageBigInteger())
                    {
                        isReadyForClaim = true;
                        EnableClaimButton();
                        progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                    else
                    {
                        DisableClaimButton();
                        // The ratio's numerator is built from the tap-damage string getter, while
                        // the readiness test above uses the BigInteger getter.
                        BigNumber left = new BigNumber(Leader.instance.GetCurrentTapDamageString());
                        BigNumber right = new BigNumber(mainNumbersBigIntegers[GetLevel()].ToString());
                        float normalizedValue = (float)Convert.ToDecimal((left * right.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
                        progressFillBar.rectTransform.localScale = new Vector3(normalizedValue, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                }
                else
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Reach ");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()-1]));
                    sb.Append(" Tap Damage");
                    title.text = sb.ToString();

                    DisableClaimButton();
                    progressBarText.text = "Completed";
                    progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                }
                break;
            #endregion
            #region REACH_XX_SOLDIER_DPS
            // Soldier DPS is the summed value from `SoldiersManager`, formatted through
            // `ConvertBigIntegerToString` for both the current value and the target.
            case AchievementsManager.ACHIEVEMENT_ID.REACH_XX_SOLDIER_DPS:
                AdjustStars();
                if (GetLevel() < 5)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Reach ");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    sb.Append(" Soldier DPS");
                    title.text = sb.ToString();

                    sb.Remove(0, sb.Length);
                    if (SoldiersManager.instance.GetSoldiersTotalDPS() <= mainNumbersBigIntegers[GetLevel()])
                    {
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(SoldiersManager.instance.GetSoldiersTotalDPS()));
                    }
                    else
                    {
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    }               
                    sb.Append("/");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    progressBarText.text = sb.ToString();
                    rewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]);

                    if (mainNumbersBigIntegers[GetLevel()] <= SoldiersManager.instance.GetSoldiersTotalDPS())
                    {
                        isReadyForClaim = true;
                        EnableClaimButton();
                        progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                    else
                    {
                        DisableClaimButton();
                        BigNumber left = new BigNumber(SoldiersManager.instance.GetSoldiersTotalDPS().ToString());
                        BigNumber right = new BigNumber(mainNumbersBigIntegers[GetLevel()].ToString());
                        float normalizedValue = (float)Convert.ToDecimal((left * right.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
                        progressFillBar.rectTransform.localScale = new Vector3(normalizedValue, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                }
                else
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Reach ");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()-1]));
                    sb.Append(" Soldier DPS");
                    title.text = sb.ToString();

                    DisableClaimButton();
                    progressBarText.text = "Completed";
                    progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                }
                break;
            #endregion
            #region KILL_XX_MEGA_BOSSES
            // Mega boss kills are counted by `AchievementsManager` and shown as raw digits in
            // every position.
            case AchievementsManager.ACHIEVEMENT_ID.KILL_XX_MEGA_BOSSES:
                AdjustStars();
                if (GetLevel() < 5)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Kill ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    sb.Append(" Mega Bosses");
                    title.text = sb.ToString();
                    sb.Remove(0, sb.Length);
                    if (AchievementsManager.instance.GetTotalMegaBossKillCounter() <= mainNumbersBigIntegers[GetLevel()])
                    {
                        sb.Append(AchievementsManager.instance.GetTotalMegaBossKillCounter().ToString());
                    }
                    else
                    {
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    }                   
                    sb.Append("/");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    progressBarText.text = sb.ToString();
                    rewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]);

                    if (mainNumbersBigIntegers[GetLevel()] <= AchievementsManager.instance.GetTotalMegaBossKillCounter())
                    {
                        isReadyForClaim = true;
                        EnableClaimButton();
                        progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                    else
                    {
                        DisableClaimButton();
                        BigNumber left = new BigNumber(AchievementsManager.instance.GetTotalMegaBossKillCounter().ToString());
                        BigNumber right = new BigNumber(mainNumbersBigIntegers[GetLevel()].ToString());
                        float normalizedValue = (float)Convert.ToDecimal((left * right.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
                        progressFillBar.rectTransform.localScale = new Vector3(normalizedValue, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                }
                else
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Kill ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()-1].ToString());
                    sb.Append(" Mega Bosses");
                    title.text = sb.ToString();

                    DisableClaimButton();
                    progressBarText.text = "Completed";
                    progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                }
                break;
            #endregion
            #region TAP_XX_TIMES
            // The title here prints the threshold as raw digits, but the progress text formats
            // both sides through `ConvertBigIntegerToString`.
            case AchievementsManager.ACHIEVEMENT_ID.TAP_XX_TIMES:
                AdjustStars();
                if (GetLevel() < 5)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Tap ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    sb.Append(" Times");
                    title.text = sb.ToString();

                    sb.Remove(0, sb.Length);
                    if (AchievementsManager.instance.GetTotalTapCounter() <= mainNumbersBigIntegers[GetLevel()])
                    {
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(AchievementsManager.instance.GetTotalTapCounter()));
                    }
                    else
                    {
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    }           
                    sb.Append("/");
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                    progressBarText.text = sb.ToString();
                    rewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]);

                    if (mainNumbersBigIntegers[GetLevel()] <= AchievementsManager.instance.GetTotalTapCounter())
                    {
                        isReadyForClaim = true;
                        EnableClaimButton();
                        progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                    else
                    {
                        DisableClaimButton();
                        BigNumber left = new BigNumber(AchievementsManager.instance.GetTotalTapCounter().ToString());
                        BigNumber right = new BigNumber(mainNumbersBigIntegers[GetLevel()].ToString());                     
                        float normalizedValue = (float)Convert.ToDecimal((left * right.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
                        progressFillBar.rectTransform.localScale = new Vector3(normalizedValue, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                }
                else
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Tap ");
                    // Unlike the in-progress title above, the completed title formats the last
                    // threshold through `ConvertBigIntegerToString`.
                    sb.Append(GeneralManager.instance.ConvertBigIntegerToString((mainNumbersBigIntegers[GetLevel()-1])));
                    sb.Append(" Times");
                    title.text = sb.ToString();

                    DisableClaimButton();
                    progressBarText.text = "Completed";
                    progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                }
                break;
            #endregion
            #region USE_CHOCOLATE_XX_TIMES
            // The chocolate counter comes from `AchievementsManager` and is shown as raw digits,
            // like the robot and boss counts.
            case AchievementsManager.ACHIEVEMENT_ID.USE_CHOCOLATE_XX_TIMES:
                AdjustStars();
                if (GetLevel() < 5)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Use Chocolate ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    sb.Append(" Times");
                    title.text = sb.ToString();
                    sb.Remove(0, sb.Length);
                    if (AchievementsManager.instance.GetTotalChocolateUsedCount() <= mainNumbersBigIntegers[GetLevel()])
                    {
                        sb.Append(AchievementsManager.instance.GetTotalChocolateUsedCount().ToString());
                    }
                    else
                    {
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    }                   
                    sb.Append("/");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    progressBarText.text = sb.ToString();
                    rewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]);

                    if (mainNumbersBigIntegers[GetLevel()] <= AchievementsManager.instance.GetTotalChocolateUsedCount())
                    {
                        isReadyForClaim = true;
                        EnableClaimButton();
                        progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                    else
                    {
                        DisableClaimButton();
                        BigNumber left = new BigNumber(AchievementsManager.instance.GetTotalChocolateUsedCount().ToString());
                        BigNumber right = new BigNumber(mainNumbersBigIntegers[GetLevel()].ToString());
                        float normalizedValue = (float)Convert.ToDecimal((left * right.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
                        progressFillBar.rectTransform.localScale = new Vector3(normalizedValue, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                }
                else
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Use Chocolate ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()-1].ToString());
                    sb.Append(" Times");

                    title.text = sb.ToString();
                    DisableClaimButton();
                    progressBarText.text = "Completed";
                    progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                }
                break;
            #endregion
            #region LEVELUP_SOLDIERS_XX_TIMES
            // Soldier level-ups use `AchievementsManager.GetSoldiersUpgradeCount()`. This is the
            // last case, and an `achId` outside these eight leaves the row untouched.
            case AchievementsManager.ACHIEVEMENT_ID.LEVELUP_SOLDIERS_XX_TIMES:
                AdjustStars();
                if (GetLevel() < 5)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Level up soldiers ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    sb.Append(" Times");
                    title.text = sb.ToString();

                    sb.Remove(0, sb.Length);
                    if (AchievementsManager.instance.GetSoldiersUpgradeCount() <= mainNumbersBigIntegers[GetLevel()])
                    {
                        sb.Append(AchievementsManager.instance.GetSoldiersUpgradeCount().ToString());
                    }
                    else
                    {
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    }                   
                    sb.Append("/");
                    sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                    progressBarText.text = sb.ToString();
                    rewardAmountText.text = GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]);

                    if (mainNumbersBigIntegers[GetLevel()] <= AchievementsManager.instance.GetSoldiersUpgradeCount())
                    {
                        isReadyForClaim = true;
                        EnableClaimButton();
                        progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                    else
                    {
                        DisableClaimButton();
                        BigNumber left = new BigNumber(AchievementsManager.instance.GetSoldiersUpgradeCount().ToString());
                        BigNumber right = new BigNumber(mainNumbersBigIntegers[GetLevel()].ToString());
                        float normalizedValue = (float)Convert.ToDecimal((left * right.Pow(-1)).ToFullString(), CultureInfo.InvariantCulture);
                        progressFillBar.rectTransform.localScale = new Vector3(normalizedValue, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                    }
                }
                else
                {
                    sb.Remove(0, sb.Length);
                    sb.Append("Level up soldiers ");
                    sb.Append(mainNumbersBigIntegers[GetLevel()-1].ToString());
                    sb.Append(" Times");
                    title.text = sb.ToString();

                    DisableClaimButton();
                    progressBarText.text = "Completed";
                    progressFillBar.rectTransform.localScale = new Vector3(1, progressFillBar.rectTransform.localScale.y, progressFillBar.rectTransform.localScale.z);
                }
                break;
            #endregion
        }
    }

    /// <summary>
    /// Returns how many tiers have been unlocked and announced, from 0 to 5. `AdjustStars` and
    /// `CheckForUnlock` use it.
    /// </summary>
    public int GetNotificationCounter()
    {
        // Loads the counter only on first use; after that the cached field is the source of truth.
        if (notificationCounter < 0)
        {
            // The enum's name is appended, giving keys such as "NOTIFICATIONKILL_XX_ROBOTS", one
            // per achievement.
            notificationKey = "NOTIFICATION" + achId;
            notificationCounter = PlayerPrefs.GetInt(notificationKey, 0);
        }
        return notificationCounter;
    }

    /// <summary>
    /// Updates the cached unlocked count and writes it to PlayerPrefs under the same key
    /// `GetNotificationCounter` reads.
    /// </summary>
    public void SetNotificationCounter(int counter)
    {
        // The key may not exist yet if this setter runs before any get, so it is built here the
        // same way.
        if (notificationKey.Length == 0)
        {
            notificationKey = "NOTIFICATION" + achId;
        }
        notificationCounter = counter;
        PlayerPrefs.SetInt(notificationKey, notificationCounter);
    }

    /// <summary>
    /// Checks whether the next tier, at index equal to the unlocked count, has been reached. If so
    /// it announces it once and records the unlock. Each call advances at most one tier: a stat
    /// that jumps past two thresholds produces two unlocks over two calls. It changes neither the
    /// claimed level nor `isReadyForClaim`; `Configure` derives readiness on its own.
    /// </summary>
    public void CheckForUnlock()
    {
        switch (achId)
        {
            #region KILL_XX_ROBOTS
            case AchievementsManager.ACHIEVEMENT_ID.KILL_XX_ROBOTS:
                // After five unlocks there is no further threshold to test, and this guard keeps
                // the index within 0 to 4.
                if (GetNotificationCounter() < 5)
                {
                    // Equality unlocks, matching the readiness test in `Configure`.
                    if (mainNumbersBigIntegers[GetNotificationCounter()] <= AchievementsManager.instance.GetTotalRobotsKillCounter())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("Kill ");
                        sb.Append(mainNumbersBigIntegers[GetNotificationCounter()].ToString());
                        sb.Append(" robots");
                        // The builder's text is both the popup message and, below, the suffix of
                        // the tag name.
                        AchievementsNotification.instance.ShowNotification(sb.ToString());
                        // Raising the counter before any repeat check means the same tier is never
                        // announced twice. The new value is persisted right away.
                        SetNotificationCounter(GetNotificationCounter() + 1);
                        // The global unlocked-but-unclaimed count goes up here and comes down by
                        // one in `ClaimPressed`.
                        AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() + 1);
                        // Marks this tier "true" in OneSignal under "Achievement_" plus the title.
                        // `ClaimPressed` later rebuilds the identical string and sets it to
                        // "false".
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "true");
                    }
                }
                break;
            #endregion
            #region COLLECT_XX_IRON
            case AchievementsManager.ACHIEVEMENT_ID.COLLECT_XX_IRON:
                if (GetNotificationCounter() < 5)
                {
                    // The coin title is formatted through `ConvertBigIntegerToString`, just as in
                    // `ClaimPressed`, so the tag names on unlock and claim match.
                    if (mainNumbersBigIntegers[GetNotificationCounter()] <= GeneralManager.instance.GetTotalIronBigInteger())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("Collect ");
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetNotificationCounter()]));
                        sb.Append(" Coins");
                        AchievementsNotification.instance.ShowNotification(sb.ToString());
                        SetNotificationCounter(GetNotificationCounter() + 1);
                        AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() + 1);
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "true");
                    }
                }
                break;
            #endregion
            #region REACH_XX_LEADER_LEVEL
            case AchievementsManager.ACHIEVEMENT_ID.REACH_XX_LEADER_LEVEL:
                if (GetNotificationCounter() < 5)
                {
                    // Leader level unlocks compare against the same `Player` level that
                    // `Configure` shows.
                    if (mainNumbersBigIntegers[GetNotificationCounter()] <= Player.instance.GetPlayerLevel())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("Reach ");
                        sb.Append(mainNumbersBigIntegers[GetNotificationCounter()].ToString());
                        sb.Append(" Leader Level");
                        AchievementsNotification.instance.ShowNotification(sb.ToString());
                        SetNotificationCounter(GetNotificationCounter() + 1);
                        AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() + 1);
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "true");
                    }
                }
                break;
            #endregion
            #region REACH_XX_TAP_DAMAGE
            case AchievementsManager.ACHIEVEMENT_ID.REACH_XX_TAP_DAMAGE:
                if (GetNotificationCounter() < 5)
                {
                    if (mainNumbersBigIntegers[GetNotificationCounter()] <= Leader.instance.GetCurrentTapDamageBigInteger())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("Reach ");
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetNotificationCounter()]));
                        sb.Append(" Tap Damage");
                        AchievementsNotification.instance.ShowNotification(sb.ToString());
                        SetNotificationCounter(GetNotificationCounter() + 1);
                        AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() + 1);
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "true");
                    }
                }
                break;
            #endregion
            #region REACH_XX_SOLDIER_DPS
            case AchievementsManager.ACHIEVEMENT_ID.REACH_XX_SOLDIER_DPS:
                if (GetNotificationCounter() < 5)
                {
                    if (mainNumbersBigIntegers[GetNotificationCounter()] <= SoldiersManager.instance.GetSoldiersTotalDPS())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("Reach ");
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetNotificationCounter()]));
                        sb.Append(" Soldier DPS");
                        AchievementsNotification.instance.ShowNotification(sb.ToString());
                        SetNotificationCounter(GetNotificationCounter() + 1);
                        AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() + 1);
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "true");
                    }
                }
                break;
            #endregion
            #region KILL_XX_MEGA_BOSSES
            case AchievementsManager.ACHIEVEMENT_ID.KILL_XX_MEGA_BOSSES:
                if (GetNotificationCounter() < 5)
                {
                    if (mainNumbersBigIntegers[GetNotificationCounter()] <= AchievementsManager.instance.GetTotalMegaBossKillCounter())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("Kill ");
                        sb.Append(mainNumbersBigIntegers[GetNotificationCounter()].ToString());
                        sb.Append(" Mega Bosses");
                        AchievementsNotification.instance.ShowNotification(sb.ToString());
                        SetNotificationCounter(GetNotificationCounter() + 1);
                        AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() + 1);
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "true");
                    }
                }
                break;
            #endregion
            #region TAP_XX_TIMES
            case AchievementsManager.ACHIEVEMENT_ID.TAP_XX_TIMES:
                if (GetNotificationCounter() < 5)
                {
                    // The tag name here uses raw digits for the tap count, matching how
                    // `ClaimPressed` builds it.
                    if (mainNumbersBigIntegers[GetNotificationCounter()] <= AchievementsManager.instance.GetTotalTapCounter())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("Tap ");
                        sb.Append(mainNumbersBigIntegers[GetNotificationCounter()].ToString());
                        sb.Append(" Times");
                        AchievementsNotification.instance.ShowNotification(sb.ToString());
                        SetNotificationCounter(GetNotificationCounter() + 1);
                        AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() + 1);
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "true");
                    }
                }
                break;
            #endregion
            #region USE_CHOCOLATE_XX_TIMES
            case AchievementsManager.ACHIEVEMENT_ID.USE_CHOCOLATE_XX_TIMES:
                if (GetNotificationCounter() < 5)
                {
                    if (mainNumbersBigIntegers[GetNotificationCounter()] <= AchievementsManager.instance.GetTotalChocolateUsedCount())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("Use Chocolate ");
                        sb.Append(mainNumbersBigIntegers[GetNotificationCounter()].ToString());
                        sb.Append(" Times");
                        AchievementsNotification.instance.ShowNotification(sb.ToString());
                        SetNotificationCounter(GetNotificationCounter() + 1);
                        AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() + 1);
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "true");
                    }
                }
                break;
            #endregion
            #region LEVELUP_SOLDIERS_XX_TIMES
            case AchievementsManager.ACHIEVEMENT_ID.LEVELUP_SOLDIERS_XX_TIMES:
                if (GetNotificationCounter() < 5)
                {
                    if (mainNumbersBigIntegers[GetNotificationCounter()] <= AchievementsManager.instance.GetSoldiersUpgradeCount())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("Level up soldiers ");
                        sb.Append(mainNumbersBigIntegers[GetNotificationCounter()].ToString());
                        sb.Append(" Times");
                        AchievementsNotification.instance.ShowNotification(sb.ToString());
                        SetNotificationCounter(GetNotificationCounter() + 1);
                        AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() + 1);
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "true");
                    }
                }
                break;
                #endregion
        }
    }

    /// <summary>
    /// Pays out the current tier and moves the row to the next one. Nothing happens unless
    /// `Configure` last found the threshold met. Tiers are claimed strictly in order, so the
    /// claimed level equals the index the matching unlock used. That lets the OneSignal tag rebuilt
    /// here match the one `CheckForUnlock` set.
    /// </summary>
    public void ClaimPressed()
    {
        // This flag guards against double payouts. It is cleared before the level changes, and
        // `Configure` sets it again only if the next threshold is already met.
        if (isReadyForClaim)
        {
            switch (achId)
            {
                #region KILL_XX_ROBOTS
                // Each case only rebuilds the tier's title to set its OneSignal tag to "false".
                // Every other claim step is shared after the switch.
                case AchievementsManager.ACHIEVEMENT_ID.KILL_XX_ROBOTS:                 
                        sb.Remove(0, sb.Length);
                        sb.Append("Kill ");
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                        sb.Append(" robots");
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "false");                    
                    break;
                #endregion
                #region COLLECT_XX_IRON
                case AchievementsManager.ACHIEVEMENT_ID.COLLECT_XX_IRON:                  
                        sb.Remove(0, sb.Length);
                        sb.Append("Collect ");
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                        sb.Append(" Coins");
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "false");                    
                    break;
                #endregion
                #region REACH_XX_LEADER_LEVEL
                case AchievementsManager.ACHIEVEMENT_ID.REACH_XX_LEADER_LEVEL:                 
                        sb.Remove(0, sb.Length);
                        sb.Append("Reach ");
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                        sb.Append(" Leader Level");
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "false");                  
                    break;
                #endregion
                #region REACH_XX_TAP_DAMAGE
                case AchievementsManager.ACHIEVEMENT_ID.REACH_XX_TAP_DAMAGE:            
                        sb.Remove(0, sb.Length);
                        sb.Append("Reach ");
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                        sb.Append(" Tap Damage");
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "false");                   
                    break;
                #endregion
                #region REACH_XX_SOLDIER_DPS
                case AchievementsManager.ACHIEVEMENT_ID.REACH_XX_SOLDIER_DPS:                 
                        sb.Remove(0, sb.Length);
                        sb.Append("Reach ");
                        sb.Append(GeneralManager.instance.ConvertBigIntegerToString(mainNumbersBigIntegers[GetLevel()]));
                        sb.Append(" Soldier DPS");
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "false");                 
                    break;
                #endregion
                #region KILL_XX_MEGA_BOSSES
                case AchievementsManager.ACHIEVEMENT_ID.KILL_XX_MEGA_BOSSES:               
                        sb.Remove(0, sb.Length);
                        sb.Append("Kill ");
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                        sb.Append(" Mega Bosses");
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "false");                    
                    break;
                #endregion
                #region TAP_XX_TIMES
                case AchievementsManager.ACHIEVEMENT_ID.TAP_XX_TIMES:                  
                        sb.Remove(0, sb.Length);
                        sb.Append("Tap ");
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                        sb.Append(" Times");
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "false");                   
                    break;
                #endregion
                #region USE_CHOCOLATE_XX_TIMES
                case AchievementsManager.ACHIEVEMENT_ID.USE_CHOCOLATE_XX_TIMES:                
                        sb.Remove(0, sb.Length);
                        sb.Append("Use Chocolate ");
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                        sb.Append(" Times");
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "false");                 
                    break;
                #endregion
                #region LEVELUP_SOLDIERS_XX_TIMES
                case AchievementsManager.ACHIEVEMENT_ID.LEVELUP_SOLDIERS_XX_TIMES:                  
                        sb.Remove(0, sb.Length);
                        sb.Append("Level up soldiers ");
                        sb.Append(mainNumbersBigIntegers[GetLevel()].ToString());
                        sb.Append(" Times");
                        OneSignalManager.SendTag("Achievement_" + sb.ToString(), "false");
                                    
                    break;
                #endregion
            }
            // Cleared first so a second press during this method, or after a re-render that finds
            // the next tier unmet, pays nothing.
            isReadyForClaim = false;
            // The reward and analytics reads use `GetLevel()` before `SetLevel` raises it. Moving
            // them after the increment would pay and log the next tier, or go past the list at
            // level 5.
            GeneralManager.instance.AddToTotalIron(rewards[GetLevel()]);
            GenericNotification.instance.ShowNotification(GeneralManager.instance.ConvertBigIntegerToString(rewards[GetLevel()]) + " Coins rewarded");
            // The logged value is the 1-based tier number. Claiming the first tier, at level 0,
            // logs 1.
            AnalyticsManager.instance.LogDesignEvent("AchievementClaimed:" + AchievementsManager.instance.GetAchievementIdAsString(achId), (GetLevel() + 1));
            // Persists the new claimed level. At 5, `Configure` switches to the "Completed"
            // layout.
            SetLevel(GetLevel() + 1);
            AdjustStars();
            // Redraws the row for the new level, which may show a ready button at once if the stat
            // already meets the next threshold.
            Configure();
            // Balances the increment made in `CheckForUnlock` when this tier was announced.
            AchievementsManager.instance.SetUnlockedAchievementsCount(AchievementsManager.instance.GetUnlockedAchievementsCount() - 1);
            // Coins fly from the claim button to the manager's `endPosObject`, with 20 passed as
            // the animation's last argument.
            AchievementsCoinAnimationMainParent.instance.StartAnimation(claimButton.rectTransform.position, AchievementsManager.instance.endPosObject.position, 20);
            SoundManager.instance.PlayButtonClickSFX();            
        }
    }

    /// <summary>
    /// Lights one star per unlocked tier, from `star1` up to `star5`. It only ever sets stars to
    /// white and never turns a lit star back.
    /// </summary>
    void AdjustStars()
    {
        // Reads the unlocked count, not the claimed level, so announced tiers light their star
        // before the reward is taken.
        int lvl = GetNotificationCounter();

        // With nothing unlocked, no star is touched; each star keeps whatever color the inspector
        // gave it.
        if (lvl == 0)
        {
            return;
        }

        // These checks are cumulative, not else-if: a count of 3 lights `star1`, `star2` and
        // `star3`, and a count of 5 lights all five.
        if (lvl >= 1)
        {
            star1.color = new Color(1, 1, 1, 1);
        }
        if (lvl >= 2)
        {
            star2.color = new Color(1, 1, 1, 1);
        }
        if (lvl >= 3)
        {
            star3.color = new Color(1, 1, 1, 1);
        }
        if (lvl >= 4)
        {
            star4.color = new Color(1, 1, 1, 1);
        }
        if (lvl >= 5)
        {
            star5.color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Returns the number of claimed tiers, from 0 to 5, which `Configure`, `ClaimPressed` and the
    /// reward list use as their index.
    /// </summary>
    public int GetLevel()
    {
        // The first call loads "Level_" plus the enum name from PlayerPrefs, defaulting to 0.
        // Later calls return the cache without touching storage.
        if (currentLevel < 0)
        {
            currentLevel = PlayerPrefs.GetInt("Level_" + achId, 0);
            return currentLevel;
        }
        else
        {
            return currentLevel;
        }
    }

    /// <summary>
    /// Sets the cache and PlayerPrefs together so the two values cannot drift apart. Callers are
    /// expected to raise the level one step at a time.
    /// </summary>
    public void SetLevel(int level)
    {
        currentLevel = level;
        PlayerPrefs.SetInt("Level_" + achId, currentLevel);
    }

    /// <summary>
    /// Start and Update do no work; all setup happens in `OnEnable` through `Configure`.
    /// </summary>
    void Start () {
		
	}
	
	void Update () {
		
	}
}
