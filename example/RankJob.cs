/*
 * Drives the game's role bars, rank bars and PvP end form from a JSON input and prints what each
 * one shows. Run reads the input and loads the combat scene. It builds a bar prefab with BuildBar,
 * inits a fresh instance per row, and reads back its texts and sprites through Describe. For the
 * PvP end form it adds a rival to PkManager, builds the form once and shows it per game mode,
 * reading each side with Header. Prefabs are wired by storing new children in the bars' private
 * fields by name, and the readers find those children again by the same paths, so build paths and
 * read paths must match.
 */
using System.IO;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI.Asynchronous;
using Assets.Scripts.UI.Base;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// A PvP end form; the game's own end forms derive from the same base.
    /// </summary>
    public class PvPEndForm : BasePvPEndCountTimeForm
    {
    }

    /// <summary>
    /// Role and rank bars inited from their rows, their month cards, and the PvP end
    /// form's header with PkManager's rival.
    /// </summary>
    public static class RankJob
    {
        /// <summary>
        /// The two side prefixes. BuildPvPEndForm uses each as a child name and inside field names
        /// (e.g. "_player" + "AvatarImage" gives "_playerAvatarImage"), and Run prints index 0
        /// against index 1, so a renamed entry must still match both uses.
        /// </summary>
        private static readonly string[] Sides = { "player", "rival" };

        public static void Run(string inputPath, TextWriter output)
        {
            // With no input path the job reads rank.json through Data.Path; the input must hold
            // roles, ranks, mine and rival, each read by key below.
            JsonData input = JsonMapper.ToObject(File.ReadAllText(inputPath ?? Data.Path("rank.json")));
            // The cast to string picks the string overload of Load for the null argument.
            CombatScene.Load((string)null);
            // One prefab serves all role rows; each row is inited on its own instance, leaving the
            // prefab as built.
            BaseRoleBar rolePrefab = BuildBar<BaseRoleBar>("UI/Bars/RoleBar");
            foreach (JsonData row in Data.Items(input["roles"]))
            {
                BaseRoleBar bar = Object.Instantiate(rolePrefab);
                bar.Init(row);
                output.WriteLine("role " + Describe(bar));
            }
            BaseRankBar rankPrefab = BuildBar<BaseRankBar>("UI/Bars/RankBar");
            // Each rank entry carries the bar's row under "row" and its month card end times under
            // "cards", both handed to RankBar.
            foreach (JsonData rank in Data.Items(input["ranks"]))
            {
                output.WriteLine("rank " + Describe(RankBar(rankPrefab, rank["row"], rank["cards"])));
            }
            // The player's own bar is inited like the others but checked with CheckMyMonthCard,
            // which takes no card data, in place of CheckMonthCard.
            BaseRankBar mine = Object.Instantiate(rankPrefab);
            mine.Init(input["mine"]);
            mine.CheckMyMonthCard();
            output.WriteLine("mine " + Describe(mine));

            // The battle that ends: the player's side in the field, the rival as another player.
            PlayerController.Instance.GetAlivePlayers();
            // The rival is loaded at index 0 from the input's rival object and added to
            // PkManager's enemies before the form is built and shown.
            EnemyPlayerData rival = new EnemyPlayerData();
            rival.Load(0, input["rival"]);
            PkManager.Instance.EnemyPlayers.Add(rival);
            PvPEndForm form = BuildPvPEndForm();
            // The same form instance is shown once per mode, with CurrentMode set before each
            // OnFormShow, so the two printed lines compare the header under Arena and under
            // GuildBattle.
            foreach (GameMode mode in new[] { GameMode.Arena, GameMode.GuildBattle })
            {
                GameManager.Instance.CurrentMode = mode;
                form.OnFormShow();
                output.WriteLine("pvp end ({0}): {1} vs {2}", mode, Header(form, Sides[0]), Header(form, Sides[1]));
            }
        }

        /// <summary>
        /// A rank bar made from the prefab, inited from its row and month card end times.
        /// </summary>
        public static BaseRankBar RankBar(BaseRankBar prefab, JsonData row, JsonData cards)
        {
            BaseRankBar bar = Object.Instantiate(prefab);
            bar.Init(row);
            bar.CheckMonthCard(cards);
            return bar;
        }

        /// <summary>
        /// A bar prefab: the row's Button, avatar, frame, level and name, power, VIP; a rank bar
        /// adds no-rank marker, rank background, frame and number, month card images and guild.
        /// </summary>
        public static T BuildBar<T>(string path) where T : BaseRoleBar
        {
            GameObject root = Prefab(path);
            root.AddComponent<Button>();
            T bar = root.AddComponent<T>();
            // Each pair creates a child at a path and stores it in the bar's private field of that
            // name; Describe later finds the same children by path.
            FormScene.Set(bar, "_avatarImage", FormScene.Add<AsynchronousImage>(bar, "Avatar"));
            FormScene.Set(bar, "_playerFrameImage", FormScene.Add<AsynchronousImage>(bar, "Frame"));
            FormScene.Set(bar, "_nameAndLevelText", FormScene.Add<Text>(bar, "NameLevel"));
            FormScene.Set(bar, "_combatePowerText", FormScene.Add<Text>(bar, "Power"));
            FormScene.Set(bar, "_vipGameObject", FormScene.Child(bar, "Vip"));
            FormScene.Set(bar, "_vipText", FormScene.Add<Text>(bar, "Vip/Level"));
            // Only a BaseRankBar gets the rank children; for T = BaseRoleBar the cast gives null
            // and the bar keeps just the common fields.
            BaseRankBar rank = bar as BaseRankBar;
            if (rank != null)
            {
                FormScene.Set(bar, "_noRankGameObject", FormScene.Child(bar, "NoRank"));
                FormScene.Set(bar, "_rankBgImage", FormScene.Add<Image>(bar, "RankBg"));
                FormScene.Set(bar, "_rankFrameImage", FormScene.Add<Image>(bar, "RankFrame"));
                FormScene.Set(bar, "_rankText", FormScene.Add<Text>(bar, "Rank"));
                // _monthImage and _GuildNameText are assigned directly, while the other rank
                // fields go through FormScene.Set by name.
                rank._monthImage = FormScene.Add<Image>(bar, "Month");
                FormScene.Set(bar, "_rankMonthCardImage", FormScene.Add<Image>(bar, "RankMonthCard"));
                rank._GuildNameText = FormScene.Add<Text>(bar, "Guild");
            }
            return bar;
        }

        public static string Describe(BaseRoleBar bar)
        {
            // The common part: name and level, power, the VIP level only when the Vip child is
            // shown, then the avatar and frame sprite names, "-" for a missing sprite.
            string text = string.Format("{0} | power {1} | {2} | avatar {3} frame {4}", Get<Text>(bar, "NameLevel").text, Get<Text>(bar, "Power").text,
                FormScene.Shown(bar, "Vip") ? "VIP " + Get<Text>(bar, "Vip/Level").text : "no VIP", Name(bar, "Avatar"), Name(bar, "Frame"));
            if (!(bar is BaseRankBar))
            {
                return text;
            }
            // A rank background with alpha 0 prints as clear instead of its sprite name; the rank
            // text is quoted, so an empty rank still shows as "".
            Image bg = Get<Image>(bar, "RankBg");
            return text + string.Format(" | rank \"{0}\"{1} bg {2} frame {3} | month {4} card {5}{6} | {7}", Get<Text>(bar, "Rank").text, FormScene.Shown(bar, "NoRank") ? " no-rank" : string.Empty,
                bg.color.a == 0f ? "clear" : bg.sprite.name, Name(bar, "RankFrame"), FormScene.Shown(bar, "Month") ? Name(bar, "Month") : "hidden", Name(bar, "RankMonthCard"),
                Banner(bar), FormScene.Shown(bar, "Guild") ? Get<Text>(bar, "Guild").text : "no guild");
        }

        /// <summary>
        /// The super card banner when shown: the bar's child loaded from Resources.
        /// </summary>
        private static string Banner(Component bar)
        {
            // Scans direct children for the first active one whose name starts with "Effects/" and
            // uses that whole name as the banner; with none, nothing is added to the line.
            for (int i = 0; i < bar.transform.childCount; i++)
            {
                GameObject child = bar.transform.GetChild(i).gameObject;
                if (child.name.StartsWith("Effects/") && child.activeSelf)
                {
                    return ", banner " + child.name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The form prefab with each side's avatar, frame, level and name, and power.
        /// </summary>
        public static PvPEndForm BuildPvPEndForm()
        {
            // Components are added on the prefab, and Instantiate then copies the whole tree, so
            // the returned form is a copy and the prefab stays as built.
            PvPEndForm form = Prefab("UI/Forms/PvPEndForm").AddComponent<PvPEndForm>();
            foreach (string side in Sides)
            {
                // The side's own child is created before the nested side/... children below it.
                FormScene.Child(form, side);
                FormScene.Set(form, "_" + side + "AvatarImage", FormScene.Add<AsynchronousImage>(form, side + "/Avatar"));
                FormScene.Set(form, "_" + side + "FrameImage", FormScene.Add<AsynchronousImage>(form, side + "/Frame"));
                FormScene.Set(form, "_" + side + "LevelAndNameText", FormScene.Add<Text>(form, side + "/LevelName"));
                FormScene.Set(form, "_" + side + "CombatePowerText", FormScene.Add<Text>(form, side + "/Power"));
            }
            return Object.Instantiate(form);
        }

        /// <summary>
        /// Reads one side by the paths BuildPvPEndForm made; for "rival" that is rival/LevelName,
        /// rival/Avatar, rival/Frame and rival/Power.
        /// </summary>
        public static string Header(Component form, string side)
        {
            return string.Format("{0} [{1} {2}] power {3}", Get<Text>(form, side + "/LevelName").text, Name(form, side + "/Avatar"), Name(form, side + "/Frame"), Get<Text>(form, side + "/Power").text);
        }

        private static GameObject Prefab(string path)
        {
            // The root comes from DamageTextScene.Asset at the given path and then gets a
            // RectTransform.
            GameObject root = DamageTextScene.Asset(path);
            root.AddComponent<RectTransform>();
            return root;
        }

        private static T Get<T>(Component parent, string path) where T : Component
        {
            // Find takes a path relative to the parent; for a path that does not exist Find
            // returns null and the GetComponent call on it throws.
            return parent.transform.Find(path).GetComponent<T>();
        }

        private static string Name(Component parent, string path)
        {
            Sprite sprite = Get<Image>(parent, path).sprite;
            // Unset images print "-" so every slot in the line still has a value.
            return sprite == null ? "-" : sprite.name;
        }
    }
}
