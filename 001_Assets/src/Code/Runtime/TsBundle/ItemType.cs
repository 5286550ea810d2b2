/*
 * Enumerates item kinds, each given an explicit value from -1 to 21, so reordering members does
 * not change their numbers.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TsBundle
{
    public enum ItemType
    {
        /// <summary>
        /// UNDEFINED is -1, below every other member, which all start at 0.
        /// </summary>
        UNDEFINED = -1,

        USER_STRING = 0,

        USER_BYTESA = 1,

        USER_ASSETB = 2,

        USER_AUDIO  = 3,

        SKIN_BONE = 4,

        SKIN_FULL = 5,

        SKIN_PART = 6,

        PART_HELMET = 7,

        PART_AMOR = 8,

        PART_GLOVE = 9,

        PART_BOOTS = 10,

        PART_COSTUME_CAP = 11,

        PART_COSTUME_DRESS = 12,

        CHAR_ITEM = 13,

        SCENE = 14,

        GAMEOBJECT = 15,

        AUDIO = 16,

        ANIMATION = 17,

        TEXTURE2D = 18,

        MATERIAL = 19,

        MESH = 20,

        /// <summary>
        /// CACHED, at 21, is the highest value.
        /// </summary>
        CACHED = 21,
    }
}
