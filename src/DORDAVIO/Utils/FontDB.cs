/*
 * Loads a text resource that places each glyph in a font texture, and answers width and height
 * queries in UV units. The first line holds texture width, texture height, space width and glyph
 * height in pixels, comma-separated; each later line holds a character, its x, its y and its
 * width, space-separated. Every glyph gets the same height.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORDAVIO.Entity;

namespace DORDAVIO.Utils {
	public class FontDB {
		private Dictionary<int, UVZone> uvDB = new Dictionary<int, UVZone>();
		private Vector2 texSize = Vector2.one;
        private Vector2 spaceSize = new Vector2(15, 64);

        public FontDB(string cfgName) {
            TextAsset textAsset = Resources.Load(cfgName, typeof(TextAsset)) as TextAsset;
			StringReader fontMapSr = (textAsset == null) ? null : new StringReader(textAsset.text);
			if (fontMapSr == null) {
				Debug.Log("ERR: File cau hinh vi tri UV font khong ton tai");
				return;
			}
			
			//Read common statistic
			string firstLine = null;
			if ((firstLine = fontMapSr.ReadLine()) != null) {
				string[] firstLineArr = firstLine.Split(',').Select(str => str.Trim()).ToArray();
				if (firstLineArr.Length >= 4) {
					this.texSize = new Vector2(int.Parse(firstLineArr[0]), int.Parse(firstLineArr[1]));
					this.spaceSize = new Vector2(int.Parse(firstLineArr[2]), int.Parse(firstLineArr[3]));
				} else {
					Debug.Log ("ERR: Dong du lieu tham so dau tien chua du tham so, it nhat 4 tham so");
					// A short first line stops loading with no glyphs; a missing resource does the
					// same after logging, and the default sizes stay in place.
					return;
				}
			}

			//Read UV detail
			string line = null;
			while ((line = fontMapSr.ReadLine()) != null) {
				//Parse from string to object
                string[] lineArr = line.Split(' ').Select(str => str.Trim()).ToArray();
				if (lineArr.Length < 4) {
					Debug.Log ("ERR: Dong du lieu cau hinh chua du tham so, it nhat 4 tham so");
					continue;
				}

				char key = lineArr[0][0];
				Vector2 firstPoint = new Vector2(int.Parse(lineArr[1]), int.Parse(lineArr[2]));
				int width = int.Parse(lineArr[3]);

				//Convert to UV coordinate
				ImageZone imageZone = new ImageZone(firstPoint, width, (int) this.spaceSize.y);
				// The zones use the texture size from the config, not from any material, so the
				// two must agree; a glyph placed outside the texture is stored as null and later
				// skipped.
				UVZone uvZone = UvUtils.Instance.getUvZone(imageZone, this.texSize);

                //Add to dictionary
				int charCode = key;
				// A repeated character replaces its earlier entry.
				uvDB[charCode] = uvZone;
			}
		}

		public Vector2 TextureSize {
			set { this.texSize = value; }
		}

		public Vector2 SpaceSize {
			set { this.spaceSize = value; }
		}

        public UVZone GetCharUvZone(int charCode) {
            if (uvDB.ContainsKey(charCode)) {
                return uvDB[charCode];
            }
            return null;
        }

        public UVZone GetCharUvZone(char charCode) {
            return GetCharUvZone((int) charCode);
        }

        public float GetWhitespaceUvWidth() {
            return spaceSize.x / texSize.x;
        }

        public float GetStringLengthUv(string text) {
            float result = 0;
            for (int i = 0; i < text.Length; i++) {
                int charCode = text[i];
                // Code 32 is the plain space: a 15-pixel space on a 512-pixel texture adds about
                // 0.029. Characters missing from the font add nothing, the same ones StringUV
                // skips.
                if (charCode == 32) {
                    result += spaceSize.x / texSize.x;
                    continue;
                }

                //Check char UV exist?
                UVZone charUVZone = GetCharUvZone(charCode);
                if (charUVZone == null) {
                    continue;
                }

                result += charUVZone.width;
            }
            return result;
        }

        /// <summary>
        /// Height of box that contains a character
        /// </summary>
        /// <returns></returns>
        public float GetCharUvHeight() {
            return spaceSize.y / texSize.y;
        }

        public float GetStringRatioUv(string text) {
            return GetStringLengthUv(text) / GetCharUvHeight();
        }
    }
}
