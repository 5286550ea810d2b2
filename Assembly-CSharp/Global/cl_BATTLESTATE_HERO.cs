using Core.Memory;

// The heroes placed in one battle team (story, PvP, raid, ...): a hero ID a slot, 0 for an empty slot.
public class cl_BATTLESTATE_HERO : IPoolable
{
    public const int MAX_SLOT = 7;

    public int BattlestateType = 0;
    public long[] i64HeroID = new long[MAX_SLOT];

    public cl_BATTLESTATE_HERO()
    {
    }

    public void OnAcquire()
    {
        Init();
    }

    public void OnRelease()
    {
    }

    public void Init()
    {
        BattlestateType = 0;
        for (int i = 0; i < i64HeroID.Length; i++)
            i64HeroID[i] = 0;
    }

    public void Add(cl_BATTLESTATE_HERO _BattleStateHero)
    {
        BattlestateType = _BattleStateHero.BattlestateType;
        for (int i = 0; i < i64HeroID.Length && i < _BattleStateHero.i64HeroID.Length; i++)
            i64HeroID[i] = _BattleStateHero.i64HeroID[i];
    }

    public bool IsBattleStateHero(long _i64HeroID)
    {
        if (_i64HeroID <= 0)
            return false;
        for (int i = 0; i < i64HeroID.Length; i++)
        {
            if (i64HeroID[i] == _i64HeroID)
                return true;
        }
        return false;
    }

    public int GetHeroCount()
    {
        int count = 0;
        for (int i = 0; i < i64HeroID.Length; i++)
        {
            if (i64HeroID[i] > 0)
                count++;
        }
        return count;
    }

    // true when an empty slot comes before a placed hero
    public bool IsEmptySlotBetweenHero()
    {
        bool empty = false;
        for (int i = 0; i < i64HeroID.Length; i++)
        {
            if (i64HeroID[i] <= 0)
                empty = true;
            else if (empty)
                return true;
        }
        return false;
    }

    // moves the placed heroes to the front, keeping their order
    public void RemoveEmptySlot()
    {
        int to = 0;
        for (int i = 0; i < i64HeroID.Length; i++)
        {
            if (i64HeroID[i] > 0)
                i64HeroID[to++] = i64HeroID[i];
        }
        for (; to < i64HeroID.Length; to++)
            i64HeroID[to] = 0;
    }
}
