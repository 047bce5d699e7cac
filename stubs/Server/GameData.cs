// Stand-in for the game server's store: the towers, players and purchase items it answers from,
// loaded from the server-data.json file shipped beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Gen;

namespace Stubs.Server
{
    public class GameData
    {
        public class Tower
        {
            public string id;
            public double latitude;
            public double longitude;
            public bool isPrivate;
            public int skin;
        }

        public class Player
        {
            public string id;
            public string imageId;
            public double latitude;
            public double longitude;
            public long lastUpdate;
        }

        /// <summary>The player whose client calls; changePosition moves this one.</summary>
        public string currentPlayerId;
        public bool fullBan;
        public List<Tower> towers;
        public List<Player> players;
        public List<FPurchaseItem> purchaseItems;

        public static GameData Load()
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server-data.json"));
            return JsonSerializer.Deserialize<GameData>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
