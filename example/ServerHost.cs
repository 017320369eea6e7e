using System;
using System.Threading;
using Assets.Scripts.Core.Manager;
using GameServer;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game server stand-in and points the game at it; runs frames while its replies
    /// are on their way.
    /// </summary>
    public static class ServerHost
    {
        /// <summary>
        /// A server on the state file given (null: the default player state); UrlData reads the
        /// GAME_SERVER_URL environment variable, and urlRoot is set as PayControl.CheckUrlRoot does.
        /// </summary>
        public static Server Start(string statePath)
        {
            Server server = Server.Start(statePath);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            UrlData.urlRoot = UrlData.UrlWarrior;
            return server;
        }

        /// <summary>
        /// Runs frames without moving the clock until every request has had its callback.
        /// </summary>
        public static void Settle()
        {
            EngineLoop.Step(0f);
            while (ConnectServer.Instance.Pending + UseJsonData.Instance.Pending > 0)
            {
                Thread.Sleep(1);
                EngineLoop.Step(0f);
            }
        }

        /// <summary>
        /// Logs in with the state's first account and loads the player data of the reply.
        /// </summary>
        public static void Login(Server server)
        {
            foreach (string name in server.State["server"]["accounts"].Keys)
            {
                UseJsonData.Instance.OfficalAccount(name, (string)server.State["server"]["accounts"][name][0], (code, data) => DataManager.Instance.LoadData(data["player"]));
                Settle();
                return;
            }
        }
    }
}
