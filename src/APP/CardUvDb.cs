/*
 * Builds a lookup from card value to texture UV area by reading a comma-separated text resource in
 * initCfg. The first line gives texture width and height, then card width and height. Each later
 * line gives a card value and the pixel position of its image. That position, with the card size,
 * becomes an ImageZone, which UvUtils converts into a UVZone. CardCtrl fetches the zones by value
 * when it draws.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using DORDAVIO.Entity;
using DORDAVIO.Utils;

namespace APP
{
    /// <summary>
    /// Card uv db.
    /// Convert value of card to uv coordinates
    /// </summary>
    public class CardUvDb
    {
        // Singleton
        private static CardUvDb _instance = null;
        public static CardUvDb Instance
        {
            get
            {
                _instance = (_instance == null) ? new CardUvDb() : _instance;
                return _instance;
            }
        } 
            
        Dictionary<int, UVZone> uvDB = new Dictionary<int, UVZone>();

        /// <summary>
        /// Defaults kept only when the resource has no first line; otherwise the file's pixel sizes
        /// replace them.
        /// </summary>
        Vector2 _textureSize = new Vector2(1f, 1f);
        Vector2 _cardSize = new Vector2(96f, 140f);

        public void initCfg()
        {
            TextAsset asset = (TextAsset) Resources.Load (Constant.CARD_RESOURCE_NAME, typeof(TextAsset));

            if (asset == null)
            {
                Debug.Log("ERR: File cau hinh vi tri UV la bai khong ton tai");
                return;
            }

            StringReader reader = new StringReader(asset.text);

            string data;
            if((data = reader.ReadLine()) != null) {
                // Fields are trimmed, so "96, 140" parses; int.Parse throws on text that is not a
                // number.
                string[] inp = data.Split(new char[] { ','}).Select(str => str.Trim()).ToArray();

                if (inp.Length < 4) {
                    Debug.Log("ERR: Dong du lieu tham so dau tien chua du tham so, it nhat 4 tham so");
                    return;
                }

                _textureSize = new Vector2(int.Parse(inp[0]), int.Parse(inp[1]));
                _cardSize = new Vector2(int.Parse(inp[2]), int.Parse(inp[3]));
            }

            while((data = reader.ReadLine()) != null) {
                string[] inp = data.Split(new char[] { ','}).Select(str => str.Trim()).ToArray();
                // Lines with too few fields are logged and skipped, and fields after the third are
                // ignored.
                if (inp.Length < 3) {
                    Debug.Log("ERR: Dong du lieu cau hinh chua du tham so, it nhat 3 tham so");
                    continue;
                }
                int value =  int.Parse(inp[0]);
                Vector2 zoneP = new Vector2(int.Parse(inp[1]), int.Parse(inp[2]));
                ImageZone image = new ImageZone(zoneP, (int)_cardSize.x, (int)_cardSize.y);

                UVZone zone = UvUtils.Instance.getUvZone(image, _textureSize);

                // Assigning through the indexer means a repeated value replaces the earlier zone.
                uvDB[value] = zone;
            }
        }

        /// <summary>
        /// Returns null for a value that has no line in the file, and for every value before
        /// initCfg runs.
        /// </summary>
        public UVZone GetCardUv(int cardValue)
        {
            if (uvDB.ContainsKey(cardValue))
            {
                return uvDB[cardValue];
            }

            return null;
        }
    }
}
