/*
 * Turns a JSON document of color-curve settings into plain objects. ExportData parses the root,
 * reads a saturation number and four keyframe arrays keyed rgb, red, green and blue. It builds one
 * CurvesValue per array element from that element's inTangent, outTangent, tangentMode, time and
 * value fields.
 */
using UnityEngine;
using Teldetec.COMMON;
using SimpleJSON;

public class CurvesData
{
    [System.Serializable]
    public class ExportData
    {
        public ExportData()
        {

        }

        /// <summary>
        /// When the text does not parse, the constructor returns early and every property keeps its
        /// default: saturation 0 and all four arrays null.
        /// </summary>
        public ExportData(string jsonString)
        {
            JSONNode rootNode = JSON.Parse(jsonString);
            if (rootNode == null) return;

            this.saturation = SimpleJsonUtility.getJsonFloat(rootNode, "saturation");
            this.rgb = getJsonCurvesValue(rootNode, "rgb");
            this.red = getJsonCurvesValue(rootNode, "red");
            this.green = getJsonCurvesValue(rootNode, "green");
            this.blue = getJsonCurvesValue(rootNode, "blue");
        }

        [SerializeField]
        public float saturation { get; set; }
        [SerializeField]
        public CurvesValue[] rgb { get; set; }
        [SerializeField]
        public CurvesValue[] red { get; set; }
        [SerializeField]
        public CurvesValue[] green { get; set; }
        [SerializeField]
        public CurvesValue[] blue { get; set; }

        /// <summary>
        /// Returns null rather than an empty array when the key is absent, so callers must
        /// null-check each channel. Otherwise the result has exactly one entry per JSON element, in
        /// the same order as stored.
        /// </summary>
        private CurvesData.CurvesValue[] getJsonCurvesValue(JSONNode node, string key)
        {
            JSONArray gameNode = SimpleJsonUtility.getJsonArray(node, key);
            if (gameNode == null) return null;

            CurvesData.CurvesValue[] jsonData = new CurvesData.CurvesValue[gameNode.Count];

            for (int i = 0; i < jsonData.Length; i++)
            {
                jsonData[i] = new CurvesData.CurvesValue(gameNode[i]);
            }
            return jsonData;
        }
    }

	[System.Serializable]
    public class CurvesValue
    {
        public CurvesValue()
		{
			
		}

		public CurvesValue (JSONNode jsonNode) 
		{
			inTangent = SimpleJsonUtility.getJsonFloat(jsonNode, "inTangent");
			outTangent = SimpleJsonUtility.getJsonFloat(jsonNode, "outTangent");
			tangentMode = SimpleJsonUtility.getJsonInt (jsonNode, "tangentMode");
			time = SimpleJsonUtility.getJsonFloat(jsonNode, "time");  
			value = SimpleJsonUtility.getJsonFloat(jsonNode, "value");
		}

        [SerializeField]
        public float inTangent { get; set; }
        [SerializeField]
        public float outTangent { get; set; }
        [SerializeField]
        public int tangentMode { get; set; }
        [SerializeField]
        public float time { get; set; }
        [SerializeField]
        public float value { get; set; }

    }
}
