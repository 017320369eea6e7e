/*
 * Loads the combat scene with damage texts and prints every alive role's attributes and combat
 * power. It then runs a fixed series on the first role: damage, leech, cure, a killing hit and a
 * reset; arena PvP hits separated by 4 s and 3 s of frames; a reset to 50% hp in LevelNormal; five
 * more levels; and one more wing. Step prints the role's hp and title bar, each active damage
 * text, and the tip when it has changed. Step reads the two static fields, so Run must set them
 * first.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.UI.Tips;
using LitJson;
using PathologicalGames;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Creates the player's characters through PlayerController and prints their
    /// attributes, combat power, hit and crit rates; then hits, heals, a PvP series with
    /// invincibility and revive, SetHp, a level-up and a wing update on the captain.
    /// </summary>
    public static class CombatJob
    {
        /// <summary>
        /// The last tip printed. Step prints a tip only when it differs from this value.
        /// </summary>
        private static string _lastTip;
        /// <summary>
        /// The damage text pool that Step scans and despawns from.
        /// </summary>
        private static SpawnPool _texts;

        /// <summary>
        /// The combat scene with the damage texts, after its first frame; returns the text pool.
        /// </summary>
        public static SpawnPool Build(JsonData player)
        {
            CombatScene.Load(player);
            SpawnPool texts = DamageTextScene.Build();
            EngineLoop.Step();
            return texts;
        }

        public static void Run(string inputPath, TextWriter output)
        {
            _texts = Build(PlayerDataJob.ReadPlayer(inputPath));
            DataManager manager = DataManager.Instance;
            // Cleared on each run, so the first tip that differs from null is printed.
            _lastTip = null;
            PlayerController controller = PlayerController.Instance;
            List<BasePlayer> players = controller.GetAlivePlayers();
            foreach (BasePlayer role in players)
            {
                PlayerStatus status = role.MainPlayerStatus;
                output.WriteLine("{0} {1} (id {2}, lcc {3:0.##}): power {4}, hit {5:0.###}, crit {6:0.###} x{7}", role.RoleOccupation, role.PlayerData.GetLevelString(), status.GetId(), status.GetLcc(),
                    (long)status.CombatPower, status.Dex, status.Crt, status.GetCriticalDamage());
                output.WriteLine("  base " + status.GetBaseAttribute());
                output.WriteLine("  main " + status.MainAttribute);
                output.WriteLine("  damage x{0:0.##} taken x{1:0.##}, bar {2}", status.DamageAddition, status.DamageReduction, CombatScene.TitleBar(role));
            }
            output.WriteLine("combat power " + controller.CombatPower);

            BasePlayer player = players[0];
            PlayerStatus main = player.MainPlayerStatus;
            // Taken once before any change, so later hits and cures use the starting maximum even
            // after the level-up.
            long maxHp = main.MainAttribute.MaxHp;
            Step(output, player, "hit 1000 -> dead " + main.ApplyDamage(1000));
            main.LeechHp(300);
            Step(output, player, "leech 300");
            main.CureHp(maxHp);
            Step(output, player, "cure " + maxHp);
            Step(output, player, "hit " + maxHp + " -> dead " + main.ApplyDamage(maxHp));
            main.Reset();
            Step(output, player, "reset");

            GameManager.Instance.CurrentMode = GameMode.Arena;
            PkManager.Instance.JusticeMainPlayer = player;
            // Prints the levels each time the status raises its invincible skill event.
            main.OnInvincibleSkill += levels => output.WriteLine("  invincible skill, levels [{0}]", string.Join(",", levels));
            main.ResetHp();
            Step(output, player, GameManager.Instance.GetModeName());
            // Multiplies before dividing, so a maximum of 2000 gives 2000 × 85 / 100 = 1700.
            // Integer division drops any fraction.
            long hit = maxHp * 85 / 100;
            Step(output, player, "pvp hit " + hit + " -> dead " + main.ApplyPvPDamage(hit));
            // Four seconds of frames pass between the two PvP hits, and three more seconds follow
            // the second.
            EngineLoop.RunSeconds(4f);
            Step(output, player, "4 s later");
            Step(output, player, "pvp hit " + maxHp + " -> dead " + main.ApplyPvPDamage(maxHp));
            EngineLoop.RunSeconds(3f);
            Step(output, player, "3 s later");
            Step(output, player, "pvp hit " + maxHp + " -> dead " + main.ApplyPvPDamage(maxHp));

            GameManager.Instance.CurrentMode = GameMode.LevelNormal;
            main.Reset();
            main.SetHp(0.5f);
            Step(output, player, GameManager.Instance.GetModeName() + ", reset, hp 50%");
            // Raises the stored level by five, for example from 10 to 15, before LevelUp reads it.
            manager.PlayerData.UpdatePlayerLevel(manager.PlayerData.PlayerLevel + 5);
            main.LevelUp();
            Step(output, player, "level up to " + manager.PlayerData.GetLevelString());
            // The wing form would have raised the role's wing; the example does it in its place.
            FormScene.Set(player.RoleData, "_wingId", player.RoleData.GetWingId() + 1);
            // The wing id has been raised on the role data first, so UpdateWing sees the new
            // value.
            main.UpdateWing();
            Step(output, player, "wing " + player.RoleData.GetWingId());
            output.WriteLine("combat power " + controller.CombatPower);
            output.WriteLine("particles: " + string.Join(", ", ParticleManager.Instance.Shown));
        }

        private static void Step(TextWriter output, BasePlayer player, string step)
        {
            PlayerStatus status = player.MainPlayerStatus;
            output.WriteLine("{0}: hp {1}/{2}{3}{4}, bar {5}", step, status.Hp, status.MainAttribute.MaxHp, status.IsAlive() ? string.Empty : " dead",
                status.IsInvincible() ? " invincible" : string.Empty, CombatScene.TitleBar(player));
            // Each active text is printed and then despawned, so the next Step shows only texts
            // spawned since then.
            foreach (Transform text in _texts.transform)
            {
                if (text.gameObject.activeSelf)
                {
                    output.WriteLine("  text " + DamageTextScene.Describe(text));
                    _texts.Despawn(text);
                }
            }
            // Line breaks in the tip are printed as " | " so the tip stays on one output line.
            string tip = TipControl.Instance.LastTip;
            if (tip != _lastTip)
            {
                output.WriteLine("  tip: " + tip.Replace("\n", " | "));
                _lastTip = tip;
            }
        }
    }
}
