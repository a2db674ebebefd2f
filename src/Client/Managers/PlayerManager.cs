/*
 * Account actions (register, log in, reset password and change username) each build their own
 * request model from the arguments and pass it straight to NetworkManager.Send, unchanged and with
 * nothing kept locally.
 */
using DorraTec.Client.Network;
using DorraTec.Data;

namespace DorraTec.Client.Managers
{
    public static class PlayerManager
    {
        public static void Register(string userName, string password, string name, int gender)
        {
            RegisterRequestModel data = new RegisterRequestModel(userName, password, name, gender);
            NetworkManager.Send(data);
        }

        public static void Authenticate(string userName, string password)
        {
            // Adds Config.Platform to the credentials, so every login request carries the platform
            // alongside the user name.
            AuthenticateRequestModel data = new AuthenticateRequestModel(userName, password, Config.Platform);
            NetworkManager.Send(data);
        }

        public static void ResetPassword(string username, string oldPassword, string newPassword)
        {
            ResetPasswordRequestModel data = new ResetPasswordRequestModel(username, oldPassword, newPassword);
            NetworkManager.Send(data);
        }

        /// <summary>
        /// Sends a ChangeDaoHaoRequestModel with the current username first and the new one second.
        /// </summary>
        public static void ChangeUsername(string username, string newUsername)
        {
            ChangeDaoHaoRequestModel data = new ChangeDaoHaoRequestModel(username, newUsername);
            NetworkManager.Send(data);
        }
    }
}
