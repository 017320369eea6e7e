using System;
using System.Linq;
using System.Threading;
using Assets.Scripts.Core.Manager;
using GameServer;
using LitJson;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game server stand-in and tells the game its address; logs in through the game;
    /// runs frames while its replies are on their way.
    /// </summary>
    public static class ServerHost
    {
        /// <summary>
        /// A server on the state file given (null: the default player state); UrlData reads the
        /// GAME_SERVER_URL environment variable.
        /// </summary>
        public static Server Start(string statePath)
        {
            Server server = Server.Start(statePath);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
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
        /// The game's login with the state's first account, saved on the device: the boot objects
        /// (PayControl, UILoginForm) start and log in, the settings loaded before; returns the
        /// account's name.
        /// </summary>
        public static string Login(Server server)
        {
            JsonData accounts = server.State["server"]["accounts"];
            string name = accounts.Keys.First();
            LoginScene.SaveAccount(name, (string)accounts[name][0]);
            LoginScene.Build();
            LoginScene.Run(0f);
            return name;
        }
    }
}
