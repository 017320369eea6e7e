using System.Linq;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Pet;
using Assets.Scripts.Core.Player;
using Assets.Scripts.UI.PopUp.PlayerTitle;
using Assets.Scripts.UI.TitleBar;
using LitJson;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The combat scene's prefabs: the "Player" pool with a player per occupation (root with the
    /// player class and PlayerStatus, children "TitleBarHub" and "Model" with PlayerModel and
    /// PlayerAnimEvent; also registered as Resources "Player/&lt;occupation&gt;") and the "TitleBar"
    /// pool with the player title bar "PTB".
    /// </summary>
    public static class CombatScene
    {
        /// <summary>
        /// Occupations with a level table; Crusader is the one player class in the game's files,
        /// so every prefab carries it.
        /// </summary>
        public static readonly Occupation[] Occupations = { Occupation.Warrior, Occupation.Wizard, Occupation.WitchHunter, Occupation.Crusader };

        public static void Build()
        {
            SpawnPool players = SpawnPool.Create(PlayerFactory.PoolName);
            foreach (Occupation occupation in Occupations)
            {
                players.AddPrefab(occupation.ToString(), BuildPlayer(occupation).transform);
            }
            SpawnPool.Create("TitleBar").AddPrefab("PTB", BuildTitleBar().transform);
        }

        /// <summary>
        /// Settings, the player data (the default player or the file given), the tip and the
        /// combat prefabs, as the battle scene has them when it starts.
        /// </summary>
        public static DataManager Load(string playerPath)
        {
            return Load(PlayerDataJob.ReadPlayer(playerPath));
        }

        public static DataManager Load(JsonData player)
        {
            DataManager manager = PlayerDataJob.Load(player);
            TipScene.Build();
            Build();
            return manager;
        }

        /// <summary>
        /// An enemy copy of the player's Warrior, with the player's pets.
        /// </summary>
        public static BasePlayer EnemyWarrior(PlayerServerData data)
        {
            PetContainer pets = new PetContainer();
            pets.Init(data);
            BasePlayer enemy = PlayerFactory.CreatePlayer(Occupation.Warrior);
            enemy.Init(data, data.RolesData.First(role => role.RoleOccupation == Occupation.Warrior), FightingCamp.Evils, pets);
            return enemy;
        }

        public static GameObject PlayerPrefab(Occupation occupation)
        {
            return Resources.Load<GameObject>("Player/" + occupation);
        }

        private static GameObject BuildPlayer(Occupation occupation)
        {
            GameObject root = DamageTextScene.Asset("Player/" + occupation);
            Transform hub = FormScene.Child(root.transform, "TitleBarHub").transform;
            hub.localPosition = new Vector3(0f, 2f, 0f);
            hub.gameObject.AddComponent<TitleBarHub>();
            GameObject model = FormScene.Child(root.transform, "Model");
            model.AddComponent<PlayerModel>();
            model.AddComponent<PlayerAnimEvent>();
            root.AddComponent<Crusader>();
            root.AddComponent<PlayerStatus>().TitleBarHubTransform = hub;
            return root;
        }

        private static GameObject BuildTitleBar()
        {
            GameObject root = DamageTextScene.Asset("PTB");
            PlayerTitleBar bar = root.AddComponent<PlayerTitleBar>();
            FormScene.Set(bar, "_nameText", FormScene.Child(root.transform, "Name").AddComponent<Text>());
            FormScene.Set(bar, "_appellationText", FormScene.Child(root.transform, "Appellation").AddComponent<Text>());
            FormScene.Set(bar, "_hpText", FormScene.Child(root.transform, "Hp").AddComponent<Text>());
            FormScene.Set(bar, "_hpImage", FormScene.Child(root.transform, "HpBar").AddComponent<Image>());
            FormScene.Set(bar, "_killingMode", FormScene.Child(root.transform, "KillingMode"));
            GameObject dialogue = FormScene.Child(root.transform, "Dialogue");
            FormScene.Set(bar, "_dialogue", dialogue);
            FormScene.Set(bar, "_dialogueText", FormScene.Child(dialogue.transform, "DialogueText").AddComponent<Text>());
            FormScene.Set(bar, "_titleHub", FormScene.Child(root.transform, "Title").AddComponent<TitleHub>());
            return root;
        }

        /// <summary>
        /// What a player's title bar shows: name, appellation, hp text and fill, killing mode and
        /// dialogue.
        /// </summary>
        public static string TitleBar(BasePlayer player)
        {
            Transform bar = player.MainPlayerStatus.GetPlayerTitleBar().transform;
            GameObject dialogue = bar.Find("Dialogue").gameObject;
            return string.Format("[{0}|{1}|hp {2} {3:0.###}{4}{5}]", bar.Find("Name").GetComponent<Text>().text, bar.Find("Appellation").GetComponent<Text>().text,
                bar.Find("Hp").GetComponent<Text>().text, bar.Find("HpBar").GetComponent<Image>().fillAmount,
                bar.Find("KillingMode").gameObject.activeSelf ? "|killing" : string.Empty, dialogue.activeSelf ? "|says " + dialogue.transform.Find("DialogueText").GetComponent<Text>().text : string.Empty);
        }
    }
}
