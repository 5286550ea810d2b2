/*
 * Spawns a loading indicator prefab as a child of the grid and puts it one cell before the first
 * cell. In a vertical grid that is one `cellHeight` above; in a horizontal grid it is one
 * `cellWidth` to the left.
 */
using UnityEngine;

namespace ScrollGrid
{
    public class LoadingUIManager
    {
        private CustomGrid _owner;

        public LoadingUIManager(CustomGrid owner) 
        {
            _owner = owner;
        }

        public void Init(GameObject loadingUIPrefab)
        {
            CreateStartLoadingUI(loadingUIPrefab);
        }

        /// <summary>
        /// `Init` discards the returned object. For any other arrangement the child keeps the
        /// position that `NGUITools.AddChild` gave it.
        /// </summary>
        private GameObject CreateStartLoadingUI(GameObject prefab)
        {
            GameObject obj = NGUITools.AddChild(_owner.gameObject, prefab);

            if( _owner._serializeInfo.arrangement == Arrangement.Vertical )
            {
			    obj.transform.localPosition = new Vector3(0, _owner._serializeInfo.cellHeight, 0);
            }
            else if( _owner._serializeInfo.arrangement == Arrangement.Horizontal )
            {
                obj.transform.localPosition = new Vector3(-_owner._serializeInfo.cellWidth, 0, 0);
            }

			return obj;
        }
    }
}
