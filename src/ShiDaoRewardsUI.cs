/*
 * Shows the result of a battle in a dialog. SetRewards turns a BattleResponseModel into a title
 * and a message held in fields. StartCore copies those fields into the Text components when the UI
 * starts, so SetRewards must run before then for its text to appear. Both the mask behind the
 * dialog and the yes button confirm, which calls OnConfirmed and then hides the UI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Data;

public class ShiDaoRewardsUI : global::DorraTec.Client.UI.BaseUI
{
    private Button maskButton;
    private Button yesButton;
    private Text rewards;
    private Text titleNameText;
    private string message = "";
    private string titleName = "";
    /// <summary>
    /// Set by the caller; invoked on each confirm click before the UI is hidden.
    /// </summary>
    public UnityEngine.Events.UnityAction OnConfirmed;
    protected override bool IsReturnable => false;
    protected override void StartCore()
    {
        maskButton = GetChildComponent<Button>("ButtonMask");
        // Clicking the mask confirms as well, so tapping outside the dialog counts as yes.
        maskButton.onClick.AddListener(ButtonYesClicked);

        yesButton = GetChildComponent<Button>("ButtonYes");
        rewards = GetChildComponent<Text>("ShiDaoRewards");
        titleNameText = GetChildComponent<Text>("Header/TextName");
        // The texts are assigned only here; later changes to titleName or message do not reach the
        // screen.
        titleNameText.text = titleName;
        rewards.text = message;
        yesButton.onClick.AddListener(ButtonYesClicked);
    }

    /// <summary>
    /// The title depends only on IsScuessful. BiShi results list their rewards, and the three
    /// TiaoZhan types get a fixed colored line for success or failure. Any other BattleType leaves
    /// the message as it was, empty unless set before.
    /// </summary>
    public void SetRewards(BattleResponseModel rewards)
    {
        if (rewards.IsScuessful)
        {
            titleName = "战斗胜利";
        }
        else
        {
            titleName = "战斗失败";
        }
        switch (rewards.BattleType)
        {
            case BattleResultType.BiShi:
                DisplayRewards(rewards);
                break;
            case BattleResultType.TiaoZhanNormal:
                if (rewards.IsScuessful)
                {
                    message = Helper.GetColoredText("挑战成功！并未获得任何奖励", Colors.Green);
                }
                else
                {
                    message = Helper.GetColoredText("挑战失败，请稍后尝试挑战", Colors.Red);
                }
                break;
            case BattleResultType.TiaoZhanZuZhang:
                if (rewards.IsScuessful)
                {
                    message = Helper.GetColoredText("挑战族长成功，恭喜成为新任族长", Colors.Green);
                }
                else
                {
                    message = Helper.GetColoredText("挑战族长失败，请稍后尝试挑战", Colors.Red);
                }
                break;
            case BattleResultType.TiaoZhanJinDi:
                if (rewards.IsScuessful)
                {
                    message = Helper.GetColoredText("恭喜道友挑战成功，进入禁地下一层", Colors.Green);
                }
                else
                {
                    message = Helper.GetColoredText("禁地挑战失败，还请道友潜心修炼", Colors.Red);
                }
                break;
        }
    }

    /// <summary>
    /// Parses Rewards as "Type:amount|Type:amount"; a single pair needs no '|'. For example,
    /// "Exp:0|DaoXin:-5" shows only the DaoXin line, in red.
    /// </summary>
    private void DisplayRewards(BattleResponseModel rewards)
    {
        var sb = new System.Text.StringBuilder();
        // Without any ':' the message is set to an empty string.
        if (rewards.Rewards.Contains(":"))
        {
            var pairs = rewards.Rewards.Split('|');
            foreach (var item in pairs)
            {
                if (item.Contains(":"))
                {
                    var parts = item.Split(':');
                    // A key that is not a ResourceType name makes Enum.Parse throw; a known type
                    // outside the switch below is parsed and then skipped.
                    var key = (ResourceType)Enum.Parse(typeof(ResourceType), parts[0]);
                    var val = parts[1];
                    // Amounts that are not whole numbers, and zero amounts, are left out.
                    if (!int.TryParse(val, out var v) || v == 0) continue;
                    if (v < 0)
                    {
                        // A negative amount already carries its minus sign, so only a space is
                        // added, while positives get an explicit '+'.
                        val = Helper.GetColoredText($" {val}", Colors.Red);
                    }
                    else
                    {
                        val = Helper.GetColoredText($" +{val}", Colors.Green);
                    }

                    switch (key)
                    {
                        case ResourceType.Exp:
                            sb.Append("修为");
                            sb.AppendLine(val);
                            break;
                        case ResourceType.DaoXin:
                            sb.Append("道心");
                            sb.AppendLine(val);
                            break;
                        case ResourceType.XianYuan:
                            sb.Append("仙缘");
                            sb.AppendLine(val);
                            break;
                        case ResourceType.DaoHang:
                            sb.Append("道行");
                            sb.AppendLine(val);
                            break;
                        case ResourceType.DunWuDian:
                            sb.Append("顿悟点");
                            sb.AppendLine(val);
                            break;
                    }
                }
            }
        }
        message = sb.ToString();
    }

    /// <summary>
    /// Invokes the callback before hiding, so the callback runs while the UI is still shown.
    /// </summary>
    private void ButtonYesClicked()
    {
        OnConfirmed?.Invoke();
        UIManager.HideIUI(this);
    }
}
