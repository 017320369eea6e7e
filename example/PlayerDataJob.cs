/*
 * Reads a player JSON file and loads it into DataManager after the settings, then raises the level
 * by the input's "levelUp" and prints roles, titles, guild, pets, treasures, month cards, maximum
 * levels and VIP additions from the loaded data. The other jobs call ReadPlayer and Load to set up
 * a player.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI.PopUp.Recharge;
using LitJson;

namespace Example
{
    /// <summary>
    /// Loads the player data through DataManager.LoadData, raises the level, and prints
    /// the roles, titles, guild, pets, treasures, month cards and what follows from them.
    /// </summary>
    public static class PlayerDataJob
    {
        public static JsonData ReadPlayer(string inputPath)
        {
            // A null path falls back to the default player.json data file.
            return JsonMapper.ToObject(File.ReadAllText(inputPath ?? Data.Path("player.json")));
        }

        /// <summary>
        /// Loads the shipped settings, then the player into DataManager.
        /// </summary>
        public static DataManager Load(JsonData player)
        {
            // Settings load on every call, so each caller has them in place before LoadData runs.
            Settings.Load();
            DataManager manager = DataManager.Instance;
            manager.LoadData(player);
            return manager;
        }

        public static void Run(string inputPath, TextWriter output)
        {
            JsonData input = ReadPlayer(inputPath);
            DataManager manager = Load(input);
            PlayerServerData player = manager.PlayerData;
            output.WriteLine("player {0} \"{1}\" VIP {2} avatar {3} frame {4} appellation {5}", player.UserId, player.PlayerName, player.PlayerVip, player.PlayerAvatarId, player.PlayerFrameId, player.Appellation);
            output.WriteLine("level: " + player.GetLevelString());
            // For example, level 20 with "levelUp" 5 calls UpdatePlayerLevel(25), and the line
            // below then prints the new level and PlayerLastLevel.
            int levelUp = (int)input["levelUp"];
            player.UpdatePlayerLevel(player.PlayerLevel + levelUp);
            output.WriteLine("level +{0}: {1} (last {2})", levelUp, player.GetLevelString(), player.PlayerLastLevel);

            output.WriteLine("roles, captain " + player.Captain + ":");
            foreach (RoleData role in player.RolesData)
            {
                // Skill levels are cast to short, so they print as numbers.
                output.WriteLine("  {0} {1} #{2} skills [{3}] wing {4} king weapon {5} artifacts {6} suits {7}: {8}", role.RoleOccupation, RoleClassConfig.Get((int)role.RoleOccupation).Name, role.DataBaseId,
                    string.Join(",", role.SkillsLevel.Select(level => (short)level)), role.GetWingId(), role.KingWeaponLevel, role.ActiveArtifacts.Length, role.ActiveSuits.Length, role.ArtifactAndSuitCombatAttribute);
            }
            output.WriteLine("titles, main " + player.MainTitleId + ":");
            foreach (int titleId in player.ActiveTitleKeys)
            {
                // Each key from ActiveTitleKeys is also used to look up that title's level.
                output.WriteLine("  {0} level {1}: {2}", titleId, player.ActiveTitlesLevel[titleId], player.GetActiveTitleAttribute(titleId));
            }
            output.WriteLine("  shared: " + player.ShareCombatAttribute);
            // Prints the guild name, its id and its skills as key:level pairs only when the player
            // is in a guild.
            output.WriteLine(player.IsInGuild ? string.Format("guild {0} #{1}, skills {2}", player.GuilDName, player.GuilDId,
                string.Join(" ", player.GuildSkillData.Select(skill => (int)skill.Key + ":" + skill.Value))) : "guild: none");

            output.WriteLine("pets {0}/{1}, equipped {2}:", player.PetData.Count, PetConfig.GetKeys().Length, player.EquipedPetId);
            foreach (PetConfig pet in PetConfig.GetValues())
            {
                // Active pets show their level from PetData. Otherwise a pet is "ready" when
                // IsPetReady says so, and "locked" in every other case.
                string state = player.IsPetActive(pet.Id) ? "open level " + player.PetData[pet.Id] : player.IsPetReady(pet.Id) ? "ready" : "locked";
                output.WriteLine("  {0} {1}: {2}{3}", pet.Id, pet.Name, state, player.CanPetIntensity(pet.Id) ? ", can intensify" : string.Empty);
            }
            output.WriteLine("treasures:");
            foreach (RoleData role in player.RolesData)
            {
                output.WriteLine("  {0}: {1}; skills {2}; invincible [{3}]", role.RoleOccupation, role.SuperTreasureAttribute,
                    string.Join(" ", role.ActiveTreasureSkills.Select(skill => skill.Key + ":" + skill.Value)), string.Join(",", role.InvisableLevel));
            }
            output.WriteLine("  all: " + string.Join(" ", player.AllActiveTreasure.Select(treasure => treasure.Key + ":" + treasure.Value)));

            foreach (MonthCardType card in new[] { MonthCardType.GodCard, MonthCardType.PlatinumCard, MonthCardType.SuperCard })
            {
                // The time array is indexed by the card's enum value minus one, so a card whose
                // value is 1 reads index 0.
                int time = player.MonthCardTime[(int)card - 1];
                // An inactive card with time 0 was never bought, and any other time means it
                // expired.
                output.WriteLine("month card {0}: {1}", card, player.IsMonthCardActive(card) ? "active" : time == 0 ? "never bought" : "expired");
            }
            output.WriteLine("max levels: intensity {0} star {1} stone {2} wing {3} skill {4}", manager.IntensityMaxLevel, manager.StarMaxLevel, manager.StoneMaxLevel, manager.WingMaxLevel,
                RebornConfig.Get(player.ReincarnationLevel).TopSkill);
            output.WriteLine("VIP exp addition {0}, coin addition {1}", manager.GetVipExpAddition(), manager.GetVipCoinAddition());
            output.WriteLine("level id {0} of {1} stages, max level: {2}", player.PlayerLevelId, manager.MaxLevel, manager.IsMaxLevel());
        }
    }
}
