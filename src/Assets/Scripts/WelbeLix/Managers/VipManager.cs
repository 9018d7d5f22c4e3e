/*
 * Read-only record of one VIP pack. The bonus dictionary reference is stored as passed, so the
 * dictionary's contents can still change.
 */
using System.Collections.Generic;

namespace WelbeLix
{
    public class VipPack
    {
        public readonly int id;
        public readonly bool show;
        public readonly string type;
        public readonly Dictionary<string, int> bonus;

        public VipPack(int id, bool show, string type, Dictionary<string, int> bonus)
        {
            this.id = id;
            this.show = show;
            this.type = type;
            this.bonus = bonus;
        }
    }
}
