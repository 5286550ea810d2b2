/*
 * Holds one summoner skill entry: code, level, group, value and a 64-bit rune attribute mask. Init
 * sets the code and group to MAX, and Add copies every field.
 */
namespace Teldetec.COMMON
{
    public class SUMMONER_SKILLVALUE
    {
        public COMMON_Type.eSummonerSkillCode eSkillCode = COMMON_Type.eSummonerSkillCode.MAX;
        public byte iSkillLevel;
        public COMMON_Type.eSummonerSkillGroup eSkillGroup;
        public float fValue;
        public long i64RuneAtb;

        public void Init()
        {
            this.eSkillCode = COMMON_Type.eSummonerSkillCode.MAX;
            this.iSkillLevel = (byte)0;
            this.eSkillGroup = COMMON_Type.eSummonerSkillGroup.MAX;
            this.fValue = 0.0f;
            this.i64RuneAtb = 0L;
        }

        public void Add(ref SUMMONER_SKILLVALUE _SummonerSkillValue)
        {
            this.eSkillCode = _SummonerSkillValue.eSkillCode;
            this.iSkillLevel = _SummonerSkillValue.iSkillLevel;
            this.eSkillGroup = _SummonerSkillValue.eSkillGroup;
            this.fValue = _SummonerSkillValue.fValue;
            this.i64RuneAtb = _SummonerSkillValue.i64RuneAtb;
        }

        /// <summary>
        /// True when any bit of the argument is set in the mask. For example, with mask 0b0101, the
        /// argument 0b0100 gives true and 0b0010 gives false.
        /// </summary>
        public bool IsRuneAtb(long _i64Atb)
        {
            return 0 != (this.i64RuneAtb & _i64Atb);
        }

        public void SetRuneAtb(long _i64Atb)
        {
            this.i64RuneAtb |= _i64Atb;
        }

        /// <summary>
        /// Clears only the given bits and leaves all others unchanged.
        /// </summary>
        public void DelRuneAtb(long _i64Atb)
        {
            this.i64RuneAtb &= ~_i64Atb;
        }
    }
}
