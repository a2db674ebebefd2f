/*
 * Keeps one static socket session for the client. The static constructor builds a single shared
 * message handler with two encryptors. InitializeSocket then passes that handler, along with three
 * callbacks, to NetworkWrapper and starts the heartbeat. Received data is posted to
 * OneThreadSynchronizationContext before the handler processes it for Global.Player, and outgoing
 * models are serialized, encrypted by the same handler and sent. A relogin timer reconnects and
 * re-authenticates with stored credentials while the socket is down, and Dispose releases both
 * timers and the wrapper.
 */
using System;
using System.Threading;
using UnityEngine;
using DorraTec.Client.Managers;
using DorraTec.Crypto;
using DorraTec.Data;
using DorraTec.Network;

namespace DorraTec.Client.Network
{
    public class NetworkManager
    {
        private static Timer reloginTimer;
        private static Timer heartbeatTimer;
        private static ServerMessageHandler messageHandler;

        /// <summary>
        /// Set while InitializeSocket runs so that Relogin skips a reconnect already under way;
        /// Relogin's catch clears it if setup throws.
        /// </summary>
        public static bool Connecting;

        static NetworkManager()
        {
            messageHandler = new ServerMessageHandler();
            // Encryptors are added in this order and before InitializeHandlers; Send encrypts
            // through this same handler instance.
            messageHandler.AddEncryptor(new XorEncryptor(4));
            messageHandler.AddEncryptor(new ShiftBytesEncryptor(20, 1));
            messageHandler.InitializeHandlers();
        }

        public static void InitializeSocket()
        {
            Connecting = true;
            NetworkWrapper.Init(SocketProcessor_Timeout, SocketProcessor_Error, SocketProcessor_Processed, messageHandler);

            StartHeartBeatTimer();
            Connecting = false;
        }

        private static void SocketProcessor_Processed(object e)
        {
            // Handling is posted to OneThreadSynchronizationContext rather than run inline in the
            // socket callback, with the event args passed as the post state; exceptions are logged
            // inside the posted delegate.
            OneThreadSynchronizationContext.Instance.Post(state =>
            {
                try
                {
                    messageHandler.HandleMessage(((SocketEventArgs)state).Data, Global.Player);
                }
                catch (Exception arg)
                {
                    LogManager.Log(string.Format("socket process {0}{1}", arg.Message, arg.StackTrace));
                }
            }, e);
        }

        private static void SocketProcessor_Error(object e)
        {
            LogManager.Log("socket error");
            LogManager.Log(((SocketEventArgs)e).Exception);
        }

        private static void SocketProcessor_Timeout(object e)
        {
            // A timeout only disconnects; reconnecting is left to Relogin, which acts once
            // SocketConnected reports false.
            NetworkWrapper.Disconnect(false);
        }

        public static bool SocketConnected()
        {
            return NetworkWrapper.Connected;
        }

        public static void Send(DataModel dataModel)
        {
            try
            {
                // Serialization, encryption and send failures are logged and swallowed, so callers
                // such as HeartBeat never see an error.
                var data = messageHandler.Encrypt(dataModel.ToBytes());
                NetworkWrapper.Send(data);
            }
            catch (Exception arg)
            {
                LogManager.Log(string.Format("send {0}{1}", arg.Message, arg.StackTrace));
            }
        }

        public static void StartReloginTimer()
        {
            // Any earlier timer is stopped before being replaced, so repeated calls leave one
            // relogin timer running.
            if (reloginTimer != null)
            {
                reloginTimer.Stop();
            }

            reloginTimer = new Timer(Relogin);
            reloginTimer.Start(10000);
        }

        private static void Relogin(object obj)
        {
            if (!SocketConnected() && !Connecting)
            {
                UIManager.ShowLoadingUI();

                try
                {
                    // Removing before adding keeps LoginCallback registered only once across
                    // repeated relogins.
                    MessageCenter.RemoveMsgListener("Login", LoginCallback);
                    MessageCenter.AddMsgListener("Login", LoginCallback);
                    InitializeSocket();

                    // Without both stored credentials there is nothing to authenticate with, so
                    // the loading UI is hidden at once instead of waiting for a Login message.
                    if (!string.IsNullOrEmpty(Game.Username) && !string.IsNullOrEmpty(Game.Password))
                    {
                        PlayerManager.Authenticate(Game.Username, Game.Password);
                    }
                    else
                    {
                        UIManager.HideLoadingUI();
                    }
                }
                catch (Exception arg)
                {
                    LogManager.Log(string.Format("relogin {0}", arg.Message));
                    Connecting = false;
                    UIManager.HideLoadingUI();
                }
            }
        }

        public static void StartHeartBeatTimer()
        {
            // As with the relogin timer, the previous heartbeat timer is stopped so each
            // InitializeSocket call leaves just one running.
            if (heartbeatTimer != null)
            {
                heartbeatTimer.Stop();
            }

            heartbeatTimer = new Timer(HeartBeat);
            heartbeatTimer.Start(10000);
        }

        private static void HeartBeat(object obj)
        {
            Send(new CommonRequestModel(DorraTec.Data.RequestType.Heartbeat));
        }

        private static void LoginCallback(object obj)
        {
            UIManager.HideLoadingUI();
        }

        public static void Dispose()
        {
            // Null checks cover timers that were never started; NetworkWrapper is disposed either
            // way.
            if (reloginTimer != null)
            {
                reloginTimer.Dispose();
            }

            if (heartbeatTimer != null)
            {
                heartbeatTimer.Dispose();
            }

            NetworkWrapper.Dispose();
        }
    }
}
