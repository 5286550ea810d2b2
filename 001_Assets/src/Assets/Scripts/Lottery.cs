/*
 * Provides random pass checks and weighted lotteries. LotteryItem is a poolable entry holding an
 * integer key, a string key and a weight. clRandom keeps one System.Random and a table of item
 * lists keyed by an increasing lottery number. InitLottery creates a list, LotteryAdd or
 * LotterysAdd fill it, and a Lotterying method draws a key by cumulative weight. Depending on the
 * method, the whole list is then released and removed, only the winner is released, or nothing
 * changes.
 */
using System;
using System.Collections.Generic;
using Core.Memory;
using UnityEngine;

#region LotteryItem
namespace Teldetec.COMMON
{
    /// <summary>
    /// Prob is the entry's weight in the cumulative draw, and iKey or strKey is what a win returns,
    /// depending on the draw method. OnAcquire resets all three fields, while OnRelease leaves them
    /// as they are.
    /// </summary>
    public class LotteryItem : IPoolable
    {
        public System.Int64 iKey;
        public System.String strKey;
        public System.Int64 Prob;

        private void Init()
        {
            iKey = 0;
            strKey = string.Empty;
            Prob = 0;
        }

        #region IPoolable Members

        public void OnAcquire()
        {
            Init();
        }

        public void OnRelease()
        {
            
        }

        #endregion
    }
}
#endregion //LotteryItem

namespace Teldetec.COMMON
{
    public class clRandom : foundation.NrTSingleton<clRandom>
    {
        protected System.Random m_r = new System.Random();

        private clRandom()
        {
            _LotteryItemList = new Dictionary<System.Int64, System.Collections.Generic.List<LotteryItem>>();
        }

        protected int _ProbavilityStandard = 1000;

        #region orginRandomFun
        public bool IsRandomPassCheck(float nValue, float randomMaxValue)
        {
            // Scales the chance to a count out of 1000; for 0.3 of 1.0 the threshold is 300.
            // Next(1000) returns 0 to 999, so values 0 to 300 pass, which is 301 of 1000 outcomes.
            // Convert.ToInt32 rounds to the nearest integer.
            int rand_NValue = Convert.ToInt32(nValue / randomMaxValue * _ProbavilityStandard);

            // random의 시간이 eventSet 정보에 담긴 시간을 통과하지 못한 경우
            if (m_r.Next(_ProbavilityStandard) > rand_NValue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes when a draw from 0 to randomMaxValue - 1 is at most nValue. So nValue 3 of 10
        /// passes on 4 of 10 outcomes, and any nValue at or above randomMaxValue - 1 always passes.
        /// </summary>
        public bool IsRandomPassCheck(int nValue, int randomMaxValue)
        {
            // random의 시간이 nValue에 담긴 시간을 통과하지 못한 경우
            if (m_r.Next(randomMaxValue) > nValue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The upper bound is exclusive, so (0, 10) returns 0 to 9. Equal bounds return that bound,
        /// and reversed bounds log a warning and return 0.
        /// </summary>
        public int GetRandomMin_Max(int randomMinValue, int randomMaxValue)
        {
            if (randomMinValue == randomMaxValue) return randomMinValue;
            if (randomMinValue > randomMaxValue) { UnityEngine.Debug.LogWarning(string.Format("RandomFun Error randomMinValue : {0}, randomMaxValue : {1}", randomMinValue, randomMaxValue)) ; return 0; }
            return m_r.Next(randomMinValue, randomMaxValue);
        }

        /// <summary>
        /// The float and double overloads accept bounds in either order, pick uniformly in [Min,
        /// Max) and truncate toward zero. So (1.5, 4.0) yields 1, 2 or 3, and (-2.5, 0) yields -2,
        /// -1 or 0.
        /// </summary>
        public int GetRandomMin_Max(float randomMinValue, float randomMaxValue)
        {
            if (randomMinValue == randomMaxValue) return (int)randomMinValue;

            float Min = randomMinValue < randomMaxValue ? randomMinValue : randomMaxValue;
            float Max = randomMinValue > randomMaxValue ? randomMinValue : randomMaxValue;
            float range = Max - Min;
            double rand = (m_r.NextDouble() * range) + Min;
            return (int)(rand);
        }

        public int GetRandomMin_Max(double randomMinValue, double randomMaxValue)
        {
            if (randomMinValue == randomMaxValue) return (int)randomMinValue;

            double Min = randomMinValue < randomMaxValue ? randomMinValue : randomMaxValue;
            double Max = randomMinValue > randomMaxValue ? randomMinValue : randomMaxValue;
            double range = Max - Min;
            double rand = (m_r.NextDouble() * range) + Min;
            return (int)(rand);
        }
        #endregion //orginRandomFun 

        
        #region lotteryRandomFun
        /// <summary>
        /// A running weight total shared by all lotteries: InitLottery resets it and each add
        /// raises it. The draws use GetTotalProb on their own list instead.
        /// </summary>
        protected System.Int64 _TotalProb;
        /// <summary>
        /// lottery data list | key -> lottery unique, value -> lottery item list
        /// </summary>
        private Dictionary<System.Int64, System.Collections.Generic.List<LotteryItem>> _LotteryItemList;
        public System.Int64 LotterItemUnique = 0;

        /// <summary>
        /// lottery 생성.
        /// return newLottery unique.
        /// </summary>
        /// <returns></returns>
        public System.Int64 InitLottery()
        {
            lock (_LotteryItemList)
            {
                LotterItemUnique += 1;

                var lotteryItemList = new System.Collections.Generic.List<LotteryItem>();
                _LotteryItemList.Add(LotterItemUnique, lotteryItemList);
                _TotalProb = 0;

                return LotterItemUnique;
            }
        }

        /// <summary>
        /// lottery item 등록
        /// </summary>
        /// <param name="_LotterItemUnique"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        public bool LotterysAdd(System.Int64 _LotterItemUnique, LotteryItem[] items)
        {
            lock (_LotteryItemList)
            {
                // An unknown lottery number returns false without adding anything.
                if (!_LotteryItemList.ContainsKey(_LotterItemUnique))
                    return false;

                var lotteryItemList = _LotteryItemList[_LotterItemUnique];

                {
                    int nCnt = items.Length;
                    for (int i = 0; i < nCnt; ++i)
                    {
                        lotteryItemList.Add(items[i]);
                        _TotalProb += items[i].Prob;
                    }
                }

                return true;
            }
        }

        public bool LotteryAdd(System.Int64 _LotterItemUnique, LotteryItem item)
        {
            lock (_LotteryItemList)
            {
                if (!_LotteryItemList.ContainsKey(_LotterItemUnique))
                    return false;

                var lotteryItemList = _LotteryItemList[_LotterItemUnique];
                lotteryItemList.Add(item);
                _TotalProb += item.Prob;

                return true;
            }
        }

        /// <summary>
        /// unique lottery 보유 item clear.
        /// </summary>
        /// <param name="_LotterItemUnique"></param>
        public void LotterItemUniqueClear(System.Int64 _LotterItemUnique)
        {
            // An unknown number throws KeyNotFoundException from the indexer. Every item goes back
            // to the pool before the list is cleared and the number removed, so callers must not
            // keep using those items.
            var lotteryItemList = _LotteryItemList[_LotterItemUnique];

            for (int i = 0; i < lotteryItemList.Count; ++i)
            {
                LotteryItem lotteryItem = lotteryItemList[i];
                ObjectPools.Release(lotteryItem);
            }
            lotteryItemList.Clear();
            _LotteryItemList.Remove(_LotterItemUnique);
        }

        /// <summary>
        /// 확률에 따른 로터리. (unique에 해당하는 lottery list 제거)
        /// </summary>
        /// <returns></returns>
        public System.Int64 LotteryingInt64(System.Int64 _LotterItemUnique)
        {
            lock (_LotteryItemList)
            {
                // Draws nLucky from 0 to total - 1, then walks the list adding weights until the
                // running sum exceeds it. With weights 10, 20, 30 (total 60) and nLucky 25, the
                // sums are 10 then 30, so the second item wins with odds of 20 in 60. Zero-weight
                // items can never win. A zero total makes nLucky 0, no sum exceeds it, and the key
                // stays -1.
                int nLucky = GetRandomMin_Max(0, (int)GetTotalProb(_LotterItemUnique));
                System.Int64 nCast = 0;
                System.Int64 luckyKey = -1;
                var lotteryItemList = _LotteryItemList[_LotterItemUnique];
                for (int i = 0, _count = lotteryItemList.Count; i < _count; ++i)
                {
                    nCast += lotteryItemList[i].Prob;
                    if (nCast > nLucky)
                    {
                        luckyKey = lotteryItemList[i].iKey;
                        break;
                    }
                }

                // After the draw the whole lottery is consumed: its items are released to the pool
                // and the number is no longer valid.
                for (int i = 0; i < lotteryItemList.Count; ++i)
                {
                    LotteryItem lotteryItem = lotteryItemList[i];
                    ObjectPools.Release(lotteryItem);
                }
                lotteryItemList.Clear();
                _LotteryItemList.Remove(_LotterItemUnique);

                return luckyKey;
            }
        }

        /// <summary>
        /// 확률에 따른 로터리. (project에 당첨된 item은 clear)
        /// </summary>
        /// <returns></returns>
        public System.Int64 LotteryingInt64GetItemClear(System.Int64 _LotterItemUnique)
        {
            lock (_LotteryItemList)
            {
                int nLucky = GetRandomMin_Max(0, (int)GetTotalProb(_LotterItemUnique));
                System.Int64 nCast = 0;
                System.Int64 luckyKey = -1;
                var lotteryItemList = _LotteryItemList[_LotterItemUnique];
                for (int i = 0, _count = lotteryItemList.Count; i < _count; ++i)
                {
                    nCast += lotteryItemList[i].Prob;
                    if (nCast > nLucky)
                    {
                        luckyKey = lotteryItemList[i].iKey;
                        // Only the winner leaves the list, so repeated calls draw without
                        // replacement. With weights 10, 20, 30 and the 20 drawn, the next draw is
                        // over 10 and 30, total 40. The list and its number stay valid until
                        // LotterItemUniqueClear.
                        _TotalProb -= lotteryItemList[i].Prob;
                        {
                            ObjectPools.Release(lotteryItemList[i]);
                            // Breaking right after Remove keeps the loop from reading past the
                            // shortened list.
                            lotteryItemList.Remove(lotteryItemList[i]);
                            break;
                        }
                    }
                }

                return luckyKey;
            }
        }

        /// <summary>
        /// Recomputed from the list on every draw, so it always matches the items still present.
        /// </summary>
        private System.Int64 GetTotalProb(System.Int64 _LotterItemUnique)
        {
            System.Int64 total = 0;
            var lotteryItemList = _LotteryItemList[_LotterItemUnique];
            for (int i = 0; i < lotteryItemList.Count; ++i)
                total += lotteryItemList[i].Prob;
            return total;
        }

        /// <summary>
        /// Draws with replacement, using the same walk as LotteryingInt64 but leaving the list and
        /// its items untouched for further draws.
        /// </summary>
        public System.Int64 LotteryingInt64GetItemNoClear(System.Int64 _LotterItemUnique)
        {
            lock (_LotteryItemList)
            {
            int nLucky = GetRandomMin_Max(0, (int)GetTotalProb(_LotterItemUnique));
            System.Int64 nCast = 0;
            System.Int64 luckyKey = -1;
            var lotteryItemList = _LotteryItemList[_LotterItemUnique];
            for (int i = 0, _count = lotteryItemList.Count; i < _count; ++i)
            {
                nCast += lotteryItemList[i].Prob;
                if (nCast > nLucky)
                {
                    luckyKey = lotteryItemList[i].iKey;
                    break;
                }
            }

                return luckyKey;
        }
        }

        /// <summary>
        /// 확률에 따른 로터리.
        /// </summary>
        /// <returns></returns>
        public string LotteryingStr(System.Int64 _LotterItemUnique)
        {
            lock (_LotteryItemList)
            {
            int nLucky = GetRandomMin_Max(0, (int)GetTotalProb(_LotterItemUnique));
            System.Int64 nCast = 0;
            // Returns the winner's strKey. With a zero total no item wins and Key stays empty;
            // either way the lottery is then released and removed as in LotteryingInt64.
            string Key = string.Empty;
            var lotteryItemList = _LotteryItemList[_LotterItemUnique];
            for (int i = 0, _count = lotteryItemList.Count; i < _count; ++i)
            {
                nCast += lotteryItemList[i].Prob;
                if (nCast > nLucky)
                {
                    Key = lotteryItemList[i].strKey;
                    break;
                }
            }

            for (int i = 0; i < lotteryItemList.Count; ++i)
            {
                LotteryItem lotteryItem = lotteryItemList[i];
                ObjectPools.Release(lotteryItem);
            }
            lotteryItemList.Clear();
            _LotteryItemList.Remove(_LotterItemUnique);
                return Key;
        }
        }

        #endregion //lotteryRandomFun
    }
}
