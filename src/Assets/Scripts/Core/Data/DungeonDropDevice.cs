/*
 * Implements IDropDevice for dungeon drops. The constructor passes the config to InitDropData,
 * which ignores it; GetDropItems returns null, IsClear returns false and DirectCollected does
 * nothing.
 */
using Assets.Scripts.Core.Items;
using System.Collections.Generic;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    public class DungeonDropDevice : IDropDevice
    {
        public DungeonDropDevice(JsonData dropConfig)
        {
            InitDropData(dropConfig);
        }

        public void InitDropData(JsonData dropdata)
        {
            
        }
 
        public List<BaseItem> GetDropItems(int index = 0)
        { 
            // Callers receive null, not an empty list, whatever index they pass.
            return null;
        }

        public bool IsClear()
        {
            return false;
        }

        public void DirectCollected()
        {

        }
    }
 }
