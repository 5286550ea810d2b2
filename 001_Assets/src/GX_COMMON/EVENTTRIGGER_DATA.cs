/*
 * Holds event-trigger progress: episode, event and trigger indices, a tutorial step and an
 * episode-end flag. Init returns every field to its initializer value, and Add copies all five
 * fields from another instance.
 */
using System;

namespace Teldetec.COMMON
{
	//----------------------------------------------
    public class clEVENTTRIGGER_DATA
	{
		public	Int32	    Episode         = 0;
		public	Int16		EventIdx        = 0;
		public	Int16		TriggerIdx      = 0;
        public  Int64       TutorialStep    = 0;
		public  bool        EpisodeEnd      = false;

		public	void	Init()
		{
			Episode				= 0;
			EventIdx			= 0;
			TriggerIdx			= 0;
            TutorialStep        = 0;
			EpisodeEnd			= false;
		}

		/*override*/ 
		public void	Add( clEVENTTRIGGER_DATA _data )
		{
			Episode				= _data.Episode;
			EventIdx			= _data.EventIdx;
			TriggerIdx			= _data.TriggerIdx;
            TutorialStep        = _data.TutorialStep;
			EpisodeEnd			= _data.EpisodeEnd;
		}
	}
}
