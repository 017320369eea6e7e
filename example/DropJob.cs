/*
 * Sets up a combat scene and a drop pool from JSON input, then spawns each rolled drop and steps
 * the engine loop, writing what happens frame by frame. Build places the players, seeds the random
 * state and registers the item prefab in the pool. Run calls Build once, then calls Drop twice on
 * the same pool: first in the current game mode, then in guild battle mode. Drop keeps every item
 * it spawned and watches their active flags to report when each one settles and when it goes back
 * to the pool.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using LitJson;
using PathologicalGames;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Drops. Rolls each drop of the input, spawns its items from the "DropItem" pool and
    /// runs frames while they bounce, settle and fly to the main player (in 5v5, to the guild
    /// battle captain) until recycled.
    /// </summary>
    public static class DropJob
    {
        /// <summary>
        /// The combat scene with the player's characters, the main player and (the last one) the
        /// guild battle captain placed as the input says, and the drop pool.
        /// </summary>
        public static SpawnPool Build(JsonData input)
        {
            // The scene is loaded from the player data that ReadPlayer returns for a null path.
            CombatScene.Load(PlayerDataJob.ReadPlayer(null));
            List<BasePlayer> players = PlayerController.Instance.GetAlivePlayers();
            // The list must hold at least one player. With exactly one, that player is also the
            // captain, so it ends at the guild battle position set two lines below.
            players[0].CacheTransform.position = DamageTextScene.Point(input["player"]);
            PkManager.Instance.JusticeMainPlayer = players[players.Count - 1];
            players[players.Count - 1].CacheTransform.position = DamageTextScene.Point(input["guildBattlePlayer"]);
            // Seeds UnityEngine.Random from the input, so draws from it repeat whenever the same
            // seed is given.
            Random.InitState((int)input["seed"]);
            // The prefab is assembled by hand: the DropItem component's text, icon and trail
            // fields point at the children made here.
            GameObject root = DamageTextScene.Asset("DropItem");
            DropItem item = root.AddComponent<DropItem>();
            item.ItemText = FormScene.Child(root.transform, "ItemText").AddComponent<TextMesh>();
            item.ItemIcon = FormScene.Child(root.transform, "ItemIcon").AddComponent<SpriteRenderer>();
            item.TrailGameObject = FormScene.Child(root.transform, "Trail");
            item.TrailGameObject.AddComponent<TrailRenderer>();
            item.TrailGameObject.AddComponent<ParticleSystem>();
            // The pool is named by DropManager.PoolName and holds the prefab under the key that
            // Drop spawns by.
            SpawnPool pool = SpawnPool.Create(DropManager.PoolName);
            pool.AddPrefab("DropItem", root.transform);
            return pool;
        }

        public static void Run(string inputPath, TextWriter output)
        {
            JsonData input = JsonMapper.ToObject(File.ReadAllText(inputPath ?? Data.Path("drop.json")));
            SpawnPool pool = Build(input);
            output.WriteLine("main player at {0}, guild battle captain at {1}", PlayerController.Instance.GetMainPlayerPos(), PkManager.Instance.GetGuildBattleMainPlayerPos());
            Drop(pool, input["drops"], output);
            // The mode changes between the two batches, so only guildBattleDrops run under
            // GuildBattle.
            GameManager.Instance.CurrentMode = GameMode.GuildBattle;
            output.WriteLine("5v5 guild battle:");
            Drop(pool, input["guildBattleDrops"], output);
            // The pool's children count every instance it made over both batches; the active ones
            // are those still spawned.
            output.WriteLine("pool: {0} items made, {1} out", pool.transform.childCount, pool.transform.Cast<Transform>().Count(item => item.gameObject.activeSelf));
        }

        /// <summary>
        /// Rolls and spawns the drops given, then runs frames until every item is recycled,
        /// printing when each settles and is recycled and the particles of that frame.
        /// </summary>
        public static void Drop(SpawnPool pool, JsonData drops, TextWriter output)
        {
            List<DropItem> items = new List<DropItem>();
            foreach (JsonData drop in Data.Items(drops))
            {
                BaseItem item = new BaseItem { ItemName = (string)drop["name"], Quality = (ItemQuality)(int)drop["quality"], ItemIconId = (int)drop["icon"] };
                // GetDropNum decides how many copies spawn. A result of zero still prints the roll
                // but spawns nothing.
                int count = new DropData(Data.Float(drop, "rate"), (int)drop["min"], (int)drop["max"]).GetDropNum();
                output.WriteLine("{0} ({1}) rolls {2}", item.ItemName, item.Quality, count);
                for (int i = 0; i < count; i++)
                {
                    Transform spawned = pool.Spawn("DropItem");
                    Vector3 at = DamageTextScene.Point(drop["at"]);
                    // Only x and z come from the drop's point; y is kept from the spawned
                    // transform.
                    spawned.position = new Vector3(at.x, spawned.position.y, at.z);
                    DropItem dropItem = spawned.GetComponent<DropItem>();
                    dropItem.Reset(item);
                    output.WriteLine("  {0} {1} icon {2}, from {3}", dropItem.ItemText.text, dropItem.ItemText.color, dropItem.ItemIcon.sprite.name, spawned.position);
                    items.Add(dropItem);
                }
            }
            List<string> particles = ParticleManager.Instance.Shown;
            HashSet<DropItem> settled = new HashSet<DropItem>();
            HashSet<DropItem> recycled = new HashSet<DropItem>();
            // Each pass steps one frame. The two sets make each item report its settle and its
            // recycle only once. With no items spawned, the loop never runs.
            while (recycled.Count < items.Count)
            {
                // The count taken before the step marks where this frame's entries start, so
                // Skip(shown) prints only the particles added during it.
                int shown = particles.Count;
                EngineLoop.Step();
                // An item counts as settled once its trail object is active.
                foreach (DropItem item in items.Where(item => !settled.Contains(item) && item.TrailGameObject.activeSelf))
                {
                    settled.Add(item);
                    output.WriteLine("  {0:0.00}s {1} settles at {2}", Time.time, item.ItemText.text, item.CacheTransform.position);
                }
                foreach (DropItem item in items.Where(item => !recycled.Contains(item) && !item.gameObject.activeSelf))
                {
                    recycled.Add(item);
                    output.WriteLine("  {0:0.00}s {1} recycled at {2}", Time.time, item.ItemText.text, item.CacheTransform.position);
                }
                if (particles.Count > shown)
                {
                    output.WriteLine("  {0:0.00}s particles {1}", Time.time, string.Join(", ", particles.Skip(shown)));
                }
            }
        }
    }
}
