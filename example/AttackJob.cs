/*
 * Builds a combat scene with the player's Crusader and an enemy Warrior, then drives the
 * Crusader's attacks by calling the model's animation event methods directly, in the order an
 * animation would fire them. Each event is followed by a quarter second of engine frames. The
 * target's state is printed after each damage frame, while the particles are still on. The run
 * covers three normal attacks, the shield bash skill, and then arena-mode hits on a reset target.
 * It ends with every particle shown, the damage texts still active, and the battle logs, which all
 * come from shared singleton managers.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Skill;
using PathologicalGames;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The player's Crusader attacks an enemy through the animation events its model
    /// receives; prints the target's hp, the particles and the battle logs.
    /// </summary>
    public static class AttackJob
    {
        /// <summary>
        /// Fixed seed for Unity's random generator, so random rolls repeat identically from run to
        /// run.
        /// </summary>
        public const int Seed = 7;

        /// <summary>
        /// The combat scene with the damage text pool, the player's characters, and as target an
        /// enemy copy of the player's Warrior 3 m away; returns the Crusader and the target, with
        /// the battle's clock started.
        /// </summary>
        public static BasePlayer[] Build(string playerPath)
        {
            // Resets the loop before anything is built, so this scene starts from a fresh loop.
            EngineLoop.Reset();
            DataManager manager = CombatScene.Load(playerPath);
            DamageTextScene.Build();
            Random.InitState(Seed);
            // LINQ First throws if no alive player has the Crusader occupation.
            BasePlayer crusader = PlayerController.Instance.GetAlivePlayers().First(player => player.RoleOccupation == Occupation.Crusader);
            BasePlayer target = CombatScene.EnemyWarrior(manager.PlayerData);
            // Three metres along x from the origin.
            target.CacheTransform.position = new Vector3(3f, 0f, 0f);
            DamageManager.Instance.StartBattle();
            // One frame runs after the battle clock starts, before any event is fired.
            EngineLoop.Step();
            return new[] { crusader, target };
        }

        public static void Run(string inputPath, TextWriter output)
        {
            BasePlayer[] players = Build(inputPath);
            BasePlayer crusader = players[0];
            BasePlayer target = players[1];
            // The animation events live on the model child, so they are looked up under the
            // Crusader.
            PlayerAnimEvent anim = crusader.GetComponentInChildren<PlayerAnimEvent>();
            crusader.ChangeWeapon(3);
            // The name of the model's last child is printed as the weapon.
            output.WriteLine("weapon: " + crusader.GetComponentInChildren<PlayerModel>().transform.Cast<Transform>().Last().name);
            crusader.StartAttack();
            Print(output, "start", crusader, target);
            for (int i = 0; i < 3; i++)
            {
                // The attack ids are consecutive. For i = 0, 1 and 2 this gives CrusaderAttack1,
                // CrusaderAttack1 + 1 and CrusaderAttack1 + 2.
                int attackId = (int)PlayerSkillType.CrusaderAttack1 + i;
                Fire(() => anim.ShowSkillParticle(attackId));
                Fire(anim.DamageFrame);
                // Printed between the damage frame and the hide event, so the attack's particle
                // still shows as on.
                Print(output, "attack " + attackId, crusader, target);
                Fire(() => anim.HideSkillParticle(attackId));
                Fire(anim.AttackEnd);
            }
            int skillId = (int)PlayerSkillType.CrusaderSheildBash;
            Fire(() => anim.ShowSkillParticle(skillId));
            Fire(() => anim.SkillDamageFrame(skillId));
            Print(output, "skill " + skillId, crusader, target);
            Fire(() => anim.HideSkillParticle(skillId));
            Fire(() => anim.SkillEnd(skillId));

            // Switching to Arena mode makes the remaining hits happen under arena rules, on a
            // target restored by Reset.
            GameManager.Instance.CurrentMode = GameMode.Arena;
            target.MainPlayerStatus.Reset();
            Print(output, "arena, target reset", crusader, target);
            for (int i = 0; i < 2; i++)
            {
                Fire(anim.DamageFrame);
                Print(output, "arena hit", crusader, target);
            }
            // Drops the target to 2% of its hp so that the next hit meets a nearly dead target.
            target.MainPlayerStatus.SetHp(0.02f);
            Fire(anim.DamageFrame);
            Fire(anim.AttackEnd);
            Print(output, "arena hit at 2% hp, attack end", crusader, target);

            output.WriteLine("particles shown: " + string.Join(", ", ParticleManager.Instance.Shown));
            output.WriteLine("texts shown: " + string.Join(", ", PoolManager.Pools["DamageText"].transform.Cast<Transform>().Where(text => text.gameObject.activeSelf).Select(DamageTextScene.Describe)));
            // Both statuses are recorded before the logs are read, so the logs are printed after
            // the recording.
            crusader.MainPlayerStatus.Record();
            target.MainPlayerStatus.Record();
            output.WriteLine(DamageManager.Instance.GetBattleLogs());
        }

        /// <summary>
        /// One animation event, then a quarter second of frames.
        /// </summary>
        private static void Fire(System.Action animationEvent)
        {
            // The event runs first, and the quarter second of frames follows it.
            animationEvent();
            EngineLoop.RunSeconds(0.25f);
        }

        private static void Print(TextWriter output, string step, BasePlayer crusader, BasePlayer target)
        {
            PlayerStatus status = target.MainPlayerStatus;
            PlayerModel model = crusader.GetComponentInChildren<PlayerModel>();
            // Each of the three attack particles is looked up by name under the Crusader's
            // transform. Particles that are not found or are inactive are left out.
            string particles = string.Join(" ", new[] { ParticleType.CrusaderAttack1, ParticleType.CrusaderAttack2, ParticleType.CrusaderAttack3 }
                .Select(type => crusader.CacheTransform.Find(ParticleManager.Instance.GetParticleName(type)))
                .Where(particle => particle != null && particle.gameObject.activeSelf).Select(particle => particle.name));
            // The animation parameter is appended only when it is above zero. "dead" is appended
            // only when the target is not alive.
            output.WriteLine("{0}: target hp {1}/{2}{3} shield {4}, crusader {5}{6}, particles on [{7}]", step, status.Hp, status.MainAttribute.MaxHp, status.IsAlive() ? string.Empty : " dead",
                status.PvPAttribute.Shield, model.AnimState, model.AnimParam > 0 ? " " + model.AnimParam : string.Empty, particles);
        }
    }
}
