/*
 * Turns a line between two stars on only when both stars, given as indexes into an array of
 * accumulated tier counts, have a count above zero. SetInfo must set the two indexes before Set is
 * called, and a negative index leaves the line as it was.
 */
using UnityEngine;

public class UIConstellation_StarLine : MonoBehaviour
{
    [SerializeField]
    private Transform _tfLineOff = null;
    [SerializeField]
    private Transform _tfLineOn = null;

    //from to 두 이노리이 게임실행중에 캐싱되어 어디에서도 변경되지 않을 값이라 가정하고 셋팅한다.
    private short _from = 0;
    private short _to = 0;

    public void SetInfo(short from, short to)
    {
        _from = from;
        _to = to;
    }

    //누적티어개수 
    public void Set(byte[] byTierCount)
    {


        if (_from < 0 || _to < 0)
        {
            return;
        }

        // For example, counts [2, 0, 1] with from 0 and to 2 turn the line on, while from 0 and to
        // 1 turn it off.
        if (byTierCount[_from] > 0 && byTierCount[_to] > 0)
        {
            _tfLineOff.gameObject.SetActive(false);
            _tfLineOn.gameObject.SetActive(true);
        }
        else
        {
            _tfLineOff.gameObject.SetActive(true);
            _tfLineOn.gameObject.SetActive(false);
        }

    }

}
