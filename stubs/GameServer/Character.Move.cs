// Stand-in for the game server's character records: the map the character stands on.
namespace GameServer
{
    public partial class Character
    {
        public string MapId;        // null: the first map (data/map.txt)
    }
}
