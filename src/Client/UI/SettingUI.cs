/*
 * Handles three settings: UI zoom, password change, and changing the DaoHao name. Zoom is kept as
 * a string percentage under the "uiZoom" key of the Global.Settings player config. The plus and
 * minus buttons step it by one between 60 and 100 and pass it to UIManagerAdaptor.ChangeUIZoom.
 * Password and name changes are checked on the client first. They are then sent from a Task.Run
 * thread-pool task, with a one-shot message listener registered before each request. Each callback
 * stores a result enum and raises NeedUpdate. UpdateCore turns the stored result into one dialog
 * and resets it to None.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DorraTec.Data;
using DorraTec.Client.Network;
using DorraTec.Client.Managers;

namespace DorraTec.Client.UI
{
    public class SettingUI : BaseUI
    {
        /// <summary>
        /// Key inside the Global.Settings config group; the value is the zoom percentage written as
        /// a string, such as "85".
        /// </summary>
        private static readonly string uiZoom = "uiZoom";

        /// <summary>
        /// Inclusive zoom bounds in percent; the buttons move the value one step at a time within
        /// them.
        /// </summary>
        private readonly int minZoomValue = 60;
        private readonly int maxZoomValue = 100;

        private Button minusButton;
        private Button plusButton;
        private Text valueText;
        private InputField oldPasswordText;
        private InputField newPasswordText;
        private InputField confirmedPasswordText;
        private Button updatePasswordButton;
        private Text changeDaoHaoLabelText;
        private UIBehaviour changeDaoHaoHideItem;
        private InputField changeDaoHaoText;
        private Button changeDaoHaoButton;

        /// <summary>
        /// Written by the network callbacks and read and reset by UpdateCore; None means there is
        /// no result to show.
        /// </summary>
        private ResetPasswordResult resetPasswordResult = ResetPasswordResult.None;
        private ChangeDaoHaoResult changeDaoHaoResult = ChangeDaoHaoResult.None;

        protected override bool IsReturnable { get { return true; } }

        protected override void StartCore()
        {
            minusButton = GetChildComponent<Button>("ButtonMinus");
            minusButton.onClick.AddListener(MinusButtonClick);
            plusButton = GetChildComponent<Button>("ButtonPlus");
            plusButton.onClick.AddListener(PlusButtonClick);
            valueText = GetChildComponent<Text>("TextValue");
            oldPasswordText = GetChildComponent<InputField>("InputFieldPasswordOld");
            newPasswordText = GetChildComponent<InputField>("InputFieldPassword");
            confirmedPasswordText = GetChildComponent<InputField>("InputFieldPassword2");
            updatePasswordButton = GetChildComponent<Button>("ButtonUpdatePassword");
            updatePasswordButton.onClick.AddListener(UpdatePasswordButtonClick);
            changeDaoHaoHideItem = GetChildComponent<UIBehaviour>("HideItem");
            changeDaoHaoLabelText = GetChildComponent<Text>("PanelChangeUserName/PanelUserName/TextWhite");
            changeDaoHaoText = GetChildComponent<InputField>("InputFieldUserName");
            changeDaoHaoButton = GetChildComponent<Button>("ButtonUpdateUserName");
            changeDaoHaoButton.onClick.AddListener(ChangeDaoHaoButtonClick);

            // With no saved zoom, zoom is stored as "100" so that later int.Parse calls find the
            // key.
            var values = Game.GetPlayerConfigItem(Global.Settings);

            if (values == null || !values.ContainsKey(uiZoom))
            {
                Game.UpdatePlayerConfig(Global.Settings, uiZoom, "100");
            }
            else
            {
                // Shows the saved value as a percentage; in the branch that seeds "100", the text
                // keeps whatever the prefab holds.
                valueText.text = values[uiZoom] + "%";
            }

            // Label shows used and total LunHui counts, for example "修改道号（1/3）:" when one of three
            // has been used.
            changeDaoHaoLabelText.text = string.Format("修改道号（{0}/{1}）:",Global.Player.LunHui.UsedLunHuiCount,Global.Player.LunHui.LunHuis.Count);
        }

        protected override void UpdateCore()
        {
            // Cleared first; each pending result below is shown once and then reset, so the same
            // result never shows twice.
            NeedUpdate = false;

            // HideItem is hidden while unused LunHui counts remain. For example, with 3 total and
            // 1 used it is hidden, and with 3 used it is shown.
            if (Global.Player.LunHui.LunHuis.Count > Global.Player.LunHui.UsedLunHuiCount)
            {
                changeDaoHaoHideItem.gameObject.SetActive(false);
            }
            else
            {
                changeDaoHaoHideItem.gameObject.SetActive(true);
            }

            if (resetPasswordResult != ResetPasswordResult.None)
            {
                if (resetPasswordResult == ResetPasswordResult.Succeeded)
                {
                    // Only after OK is pressed is this UI hidden and LoginUI shown.
                    UIManager.ShowNormalDialog("修改密码成功，请重新登录游戏", DialogButtons.OK, () =>
                    {
                        UIManager.HideIUI(this);
                        UIManagerAdaptor.ShowUI<LoginUI>();
                    });
                    UIManager.HideLoadingUI();
                }
                else if (resetPasswordResult == ResetPasswordResult.Failed)
                {
                    UIManager.ShowNormalDialog("修改密码失败", DialogButtons.OK, null);
                    UIManager.HideLoadingUI();
                }
                else if (resetPasswordResult == ResetPasswordResult.UserNoExists)
                {
                    UIManager.ShowNormalDialog("用户不存在", DialogButtons.OK, null);
                    UIManager.HideLoadingUI();
                }
                else if (resetPasswordResult == ResetPasswordResult.DuplicatePassword)
                {
                    UIManager.ShowNormalDialog("新旧密码重复", DialogButtons.OK, null);
                    UIManager.HideLoadingUI();
                }

                // Reset after any branch, including values with no branch here, which are dropped
                // silently.
                resetPasswordResult = ResetPasswordResult.None;
            }

            if (changeDaoHaoResult!=ChangeDaoHaoResult.None)
            {
                if (changeDaoHaoResult == ChangeDaoHaoResult.Successded)
                {
                    // The player's Name, the used count and the label change only when OK is
                    // pressed. The new name is read from the input field at that moment, not when
                    // the request was sent.
                    UIManager.ShowNormalDialog("道号更新成功", DialogButtons.OK, ()=> 
                    {
                        Global.Player.Name = changeDaoHaoText.text;
                        changeDaoHaoText.text = string.Empty;
                        Global.Player.LunHui.UsedLunHuiCount++;
                        changeDaoHaoLabelText.text = string.Format("修改道号（{0}/{1}）:", Global.Player.LunHui.UsedLunHuiCount, Global.Player.LunHui.LunHuis.Count);
                        changeDaoHaoHideItem.gameObject.SetActive(true);
                    });
                    UIManager.HideLoadingUI();
                }
                else if (changeDaoHaoResult == ChangeDaoHaoResult.PlayerNameExists)
                {
                    UIManager.ShowNormalDialog("道号已存在", DialogButtons.OK, null);
                    UIManager.HideLoadingUI();
                }
                else if (changeDaoHaoResult == ChangeDaoHaoResult.SensitiveName)
                {
                    UIManager.ShowNormalDialog("道号包含敏感字符", DialogButtons.OK, null);
                    UIManager.HideLoadingUI();
                }
                else if (changeDaoHaoResult == ChangeDaoHaoResult.Failed)
                {
                    UIManager.ShowNormalDialog("道号更新失败", DialogButtons.OK, null);
                    UIManager.HideLoadingUI();
                }

                changeDaoHaoResult = ChangeDaoHaoResult.None;
            }
        }

        private void MinusButtonClick()
        {
            var values = Game.GetPlayerConfigItem(Global.Settings);
            // Assumes the key holds an integer; StartCore seeds it when it is missing.
            var value = int.Parse(values[uiZoom]);

            // Lower bound check: at 61 a click gives 60 and saves "60", and at 60 a click does
            // nothing.
            if (value > minZoomValue)
            {
                value--;
                valueText.text = value + "%";
                Game.UpdatePlayerConfig(Global.Settings, uiZoom, value.ToString());

                UIManagerAdaptor.ChangeUIZoom(value);
            }
        }

        private void PlusButtonClick()
        {
            var values = Game.GetPlayerConfigItem(Global.Settings);
            // Reads the saved string again on each click rather than the on-screen text, so the
            // two stay in step only through the writes below.
            var value = int.Parse(values[uiZoom]);

            // Upper bound check: at 99 a click gives 100, and at 100 a click does nothing.
            if (value < maxZoomValue)
            {
                value++;
                valueText.text = value + "%";
                Game.UpdatePlayerConfig(Global.Settings, uiZoom, value.ToString());

                UIManagerAdaptor.ChangeUIZoom(value);
            }
        }

        /// <summary>
        /// Checks run in order and only the first failing one is shown. The old password is
        /// compared with Game.Password, and a new password equal to the old one is refused before
        /// the confirm check.
        /// </summary>
        private void UpdatePasswordButtonClick()
        {
            if (!oldPasswordText.text.Equals(Game.Password))
            {
                UIManager.ShowNormalDialog("旧密码错误", DialogButtons.OK, null);
            }
            else if(oldPasswordText.text.Equals(newPasswordText.text))
            {
                UIManager.ShowNormalDialog("新旧密码重复", DialogButtons.OK, null);
            }
            else if (!newPasswordText.text.Equals(confirmedPasswordText.text))
            {
                UIManager.ShowNormalDialog("密码不一致", DialogButtons.OK, null);
            }
            else
            {
                // The connection and the request run on a thread-pool task, so the click handler
                // returns at once and the reply arrives through ResetPasswordCallback.
                Task.Run(() =>
                {
                    try
                    {
                        UIManager.ShowLoadingUI();

                        if (!NetworkManager.SocketConnected())
                        {
                            NetworkManager.InitializeSocket();
                        }

                        // The listener is removed before being added so repeated clicks never
                        // register it twice, and added before the request so the reply cannot
                        // come first; the callback removes itself after one reply.
                        MessageCenter.RemoveMsgListener("ResetPassword", ResetPasswordCallback);
                        MessageCenter.AddMsgListener("ResetPassword", ResetPasswordCallback);
                        PlayerManager.ResetPassword(Game.Username, oldPasswordText.text, newPasswordText.text);
                    }
                    catch
                    {
                        UIManager.HideLoadingUI();
                        // On any exception, the error dialog is wrapped in an Action and stored
                        // under the key "action" via Set, instead of being shown from inside the
                        // task.
                        Set("action", new Action(() =>
                        {
                            UIManager.ShowNormalDialog("连接失败", DialogButtons.OK, null);
                        }));
                    }
                });
            }
        }

        /// <summary>
        /// The result arrives as a boxed ResetPasswordResult; any other payload throws
        /// InvalidCastException in the cast.
        /// </summary>
        private void ResetPasswordCallback(object obj)
        {
            UIManager.HideLoadingUI();
            MessageCenter.RemoveMsgListener("ResetPassword", ResetPasswordCallback);
            // Only stores the result; UpdateCore shows the matching dialog once NeedUpdate is
            // seen.
            resetPasswordResult = (ResetPasswordResult)obj;
            NeedUpdate = true;
        }


        private void ChangeDaoHaoButtonClick()
        {
            // The checks run in order: empty, longer than six, then containing a space. Length
            // counts UTF-16 code units, so seven characters are refused. Only the ASCII space is
            // caught, not other whitespace.
            if (changeDaoHaoText.text == "")
            {
                UIManager.ShowNormalDialog("请输入道号", DialogButtons.OK, null);
            }
            else if(changeDaoHaoText.text.Length>6)
            {
                UIManager.ShowNormalDialog("道号限制在六个字符以内", DialogButtons.OK, null);
            }
            else if(changeDaoHaoText.text.Contains(" "))
            {
                UIManager.ShowNormalDialog("道号不能包含空格", DialogButtons.OK, null);
            }
            else
            {
                Task.Run(() =>
                {
                    try
                    {
                        UIManager.ShowLoadingUI();

                        if (!NetworkManager.SocketConnected())
                        {
                            NetworkManager.InitializeSocket();
                        }

                        // The same remove-then-add pattern keeps a single ChangeUsername listener
                        // per request, added before the request is sent.
                        MessageCenter.RemoveMsgListener("ChangeUsername", ChangeDaoHaoCallback);
                        MessageCenter.AddMsgListener("ChangeUsername", ChangeDaoHaoCallback);
                        PlayerManager.ChangeUsername(Game.Username, changeDaoHaoText.text);
                    }
                    catch
                    {
                        UIManager.HideLoadingUI();
                        Set("action", new Action(() =>
                        {
                            UIManager.ShowNormalDialog("连接失败", DialogButtons.OK, null);
                        }));
                    }
                });
            }
            

        }

        /// <summary>
        /// Mirrors ResetPasswordCallback: it removes its own listener, stores the
        /// ChangeDaoHaoResult and leaves the dialog to UpdateCore.
        /// </summary>
        private void ChangeDaoHaoCallback(object obj)
        {
            UIManager.HideLoadingUI();
            MessageCenter.RemoveMsgListener("ChangeUsername", ChangeDaoHaoCallback);
            changeDaoHaoResult = (ChangeDaoHaoResult)obj;
            NeedUpdate = true;
        }
    }
}
