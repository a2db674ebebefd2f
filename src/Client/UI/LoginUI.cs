/*
 * Handles the login and registration forms. Button clicks check the input on the UI thread and
 * then send the network requests inside Task.Run. Replies arrive through MessageCenter callbacks,
 * which only store a result enum or a flag. UpdateCore reads those fields, shows dialogs or
 * switches screens, and resets each result to None so it is handled once. A successful login saves
 * the credentials, but the loading overlay stays up until the "PlayerInfo" message arrives. Only
 * then does UpdateCore hide this UI and show MainUI.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DorraTec.Client.Managers;
using DorraTec.Client.Network;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
    public class LoginUI : BaseUI
    {
        private InputField loginUserNameText;
        private InputField loginPasswordText;
        private InputField userNameText;
        private InputField passwordText;
        private InputField passwordConfirmText;
        private InputField charactorNameText;
        private Toggle maleToggle;
        private Toggle femaleToggle;
        private Button registerButton;
        private Button loginButton;

        private Toggle loginTabToggle;
        /// <summary>
        /// Written by RegisterCallback and read and cleared by UpdateCore; None means no reply is
        /// waiting.
        /// </summary>
        private RegisterResult registerResult = RegisterResult.None;
        private AuthenticateResult authenticateResult = AuthenticateResult.None;
        /// <summary>
        /// Set by the "PlayerInfo" listener. UpdateCore switches to the main UI while it is true.
        /// </summary>
        private bool playerInfoRestored = false;

        public override UIShowMode GetShowMode()
        {
            return UIShowMode.HideOther;
        }

        protected override void StartCore()
        {
            loginUserNameText = GetChildComponent<InputField>("LoginPanel/PanelUserName/InputFieldUserName");
            loginPasswordText = GetChildComponent<InputField>("LoginPanel/PanelPassowrd/InputFieldPassword");
            loginButton = GetChildComponent<Button>("ButtonLogin");

            userNameText = GetChildComponent<InputField>("RegisterPanel/PanelUserName/InputFieldUserName");
            passwordText = GetChildComponent<InputField>("RegisterPanel/PanelPassowrd/InputFieldPassword");
            passwordConfirmText = GetChildComponent<InputField>("InputFieldPassword2");
            charactorNameText = GetChildComponent<InputField>("InputFieldPlayerName");
            maleToggle = GetChildComponent<Toggle>("ToggleMale");
            femaleToggle = GetChildComponent<Toggle>("ToggleFemale");

            registerButton = GetChildComponent<Button>("ButtonRegister");

            loginTabToggle = GetChildComponent<Toggle>("ButtonTabLogin");

            registerButton.onClick.AddListener(() => { ButtonRegisterClick(); });
            loginButton.onClick.AddListener(() => { ButtonLoginClick(); });

            // Saved credentials fill the login form only when both the username and the password
            // are present.
            if (Game.Username != null && Game.Password != null)
            {
                loginUserNameText.text = Game.Username;
                loginPasswordText.text = Game.Password;
            }

            // This listener is registered for the lifetime of the UI, unlike the one-shot Login
            // and Register listeners.
            MessageCenter.AddMsgListener("PlayerInfo", PlayerInfoRestored);
        }

        protected override void UpdateCore()
        {
            if (registerResult != RegisterResult.None)
            {
                if (registerResult == RegisterResult.Succeeded)
                {
                    // Registration succeeded, so the view switches to the login tab with the new
                    // account already filled in. The username is trimmed and the password is
                    // copied exactly as typed, so it matches what ButtonRegisterClick sent. The
                    // registration form is then cleared.
                    loginTabToggle.isOn = true;
                    loginUserNameText.text = userNameText.text.Trim();
                    loginPasswordText.text = passwordText.text;
                    userNameText.text = "";
                    passwordText.text = "";
                    passwordConfirmText.text = "";
                    charactorNameText.text = "";
                    UIManager.HideLoadingUI();
                }
                else if (registerResult == RegisterResult.UserExists)
                {
                    UIManager.ShowNormalDialog("账号已存在");
                    UIManager.HideLoadingUI();
                }
                else if (registerResult == RegisterResult.PlayerNameExists)
                {
                    UIManager.ShowNormalDialog("道号已存在");
                    UIManager.HideLoadingUI();
                }
                else if (registerResult == RegisterResult.SensitiveName)
                {
                    UIManager.ShowNormalDialog("道号包含敏感字符");
                    UIManager.HideLoadingUI();
                }
                registerResult = RegisterResult.None;
            }
            // Only a failure hides the loading overlay here. On success it stays up until the
            // player info has been restored.
            if (authenticateResult != AuthenticateResult.None)
            {
                if (authenticateResult == AuthenticateResult.Failed)
                {
                    UIManager.ShowNormalDialog("账号或密码错误");
                    UIManager.HideLoadingUI();
                }
                else if (authenticateResult == AuthenticateResult.Succeeded)
                {
                    // The fields are read again here rather than the values captured at click
                    // time, so edits made while waiting are what get saved.
                    Game.SaveUser(loginUserNameText.text, loginPasswordText.text);
                }
                authenticateResult = AuthenticateResult.None;
            }

            if (playerInfoRestored)
            {
                LogManager.DevLog("登录成功", "LoginUI/UpdateCore", "playerInfoRestored");
                UIManager.HideIUI(this);
                UIManagerAdaptor.ShowUI<MainUI>();
                UIManager.HideLoadingUI();
            }
        }

        /// <summary>
        /// The inputs are read on the UI thread before Task.Run. Connecting and sending then happen
        /// in the background, so the UI does not block.
        /// </summary>
        private void ButtonLoginClick()
        {
            var userName = loginUserNameText.text;
            var password = loginPasswordText.text;
            UIManager.ShowLoadingUI();
            Task.Run(() =>
            {
                try
                {
                    if (!NetworkManager.SocketConnected())
                    {
                        NetworkManager.InitializeSocket();
                    }
                    // Removing before adding keeps exactly one "Login" listener when the button is
                    // pressed more than once; it is added before the request so the reply cannot
                    // come first.
                    MessageCenter.RemoveMsgListener("Login", LoginCallback);
                    MessageCenter.AddMsgListener("Login", LoginCallback);
                    PlayerManager.Authenticate(userName, password);

                }
                catch (Exception e)
                {
                    // A connection failure hides the overlay and stores an error-dialog action
                    // under the "action" key instead of calling the dialog from this background
                    // thread directly.
                    LogManager.DevLog("验证用户完成", "LoginUI/ButtonLoginClick", e.Message ?? "");
                    UIManager.HideLoadingUI();
                    Set("action", (Action)(() => { UIManager.ShowNormalDialog("服务器连接失败，请检测网络设置"); }));
                }
            });
        }

        private void ButtonRegisterClick()
        {
            // The account and character name are trimmed, but the passwords are compared and sent
            // exactly as typed. The gender is 1 when the male toggle is on and 0 otherwise.
            var userName = userNameText.text.Trim();
            var password = passwordText.text;
            var confirmPassword = passwordConfirmText.text;
            var name = charactorNameText.text.Trim();
            int gender = maleToggle.isOn ? 1 : 0;

            // The checks run in order and stop at the first failure, each showing its own dialog
            // before any network work starts. The length limit of 6 applies to the name after
            // trimming, and the space check catches spaces inside the name.
            if (userName == "")
            {
                UIManager.ShowNormalDialog("请输入账号");
                return;
            }
            if (password == "")
            {
                UIManager.ShowNormalDialog("请输入密码");
                return;
            }
            if (password != confirmPassword)
            {
                UIManager.ShowNormalDialog("密码不一致");
                return;
            }
            if (name == "")
            {
                UIManager.ShowNormalDialog("请输入道号");
                return;
            }
            if (name.Length > 6)
            {
                UIManager.ShowNormalDialog("道号限制在六个字符以内");
                return;
            }
            if (name.Contains(" "))
            {
                UIManager.ShowNormalDialog("道号不能包含空格");
                return;
            }
            Task.Run(() =>
            {
                try
                {
                    UIManager.ShowLoadingUI();
                    if (!NetworkManager.SocketConnected())
                    {
                        NetworkManager.InitializeSocket();
                    }
                    PlayerManager.Register(userName, password, name, gender);
                    MessageCenter.RemoveMsgListener("Register", RegisterCallback);
                    MessageCenter.AddMsgListener("Register", RegisterCallback);

                }
                catch
                {
                    UIManager.HideLoadingUI();
                    Set("action", (Action)(() => { UIManager.ShowNormalDialog("连接失败"); }));
                }
            });
        }

        /// <summary>
        /// A one-shot handler: it removes itself before storing the result for UpdateCore.
        /// </summary>
        private void RegisterCallback(object obj)
        {
            UIManager.HideLoadingUI();
            MessageCenter.RemoveMsgListener("Register", RegisterCallback);
            registerResult = (RegisterResult)obj;
        }

        /// <summary>
        /// Also removes itself, so each login attempt is answered once; the outcome is handled in
        /// UpdateCore.
        /// </summary>
        private void LoginCallback(object obj)
        {
            MessageCenter.RemoveMsgListener("Login", LoginCallback);
            authenticateResult = (AuthenticateResult)obj;
        }

        private void PlayerInfoRestored(object obj)
        {
            playerInfoRestored = true;
        }
    }
}
