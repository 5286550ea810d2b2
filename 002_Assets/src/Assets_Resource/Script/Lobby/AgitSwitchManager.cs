/*
 * Moves the player's view between the agit and the lobby. The agit form is fetched first because
 * both branches check it. The branch for the target location opens or closes that form, turns the
 * lobby camera script off or on, places the main camera and starts or stops sound. The three lobby
 * UI forms are then updated and the server is sent the new location. The loading effect on the
 * main lobby form is ended last.
 */
using UnityEngine;

public class AgitSwitchManager
{
	public void SwitchMap( Teldetec.COMMON.ePlayerLocation location )
	{
		UIMyAgitMain uIMyAgitMain = UIFormManager.Instance.GetUIForm<UIMyAgitMain>( "Agit_Main_MyAgit", "UI Root (2D)" );

		if( location == Teldetec.COMMON.ePlayerLocation.Location_Agit )
		{
			// The agit is opened only when its form is not already showing, so a repeated switch
			// to the agit does not open it twice.
			if( uIMyAgitMain.isActiveAndEnabled == false )
			{
				foundation.NrTSingleton<UIAgit_Manager>.Instance.OpenAgit();
			}

			if (CameraLobby.Instance != null)
			{
				CameraLobby.Instance.enabled = false;
			}

			// The camera goes back to the position and rotation the agit form keeps as its origin,
			// and the guild-village BGM is requested to play in a loop.
			Camera.main.transform.localPosition = uIMyAgitMain.v3OriginCamPos;
			Camera.main.transform.rotation = Quaternion.Euler( uIMyAgitMain.v3OriginCamRot );

			TsAudioManager.Instance.AudioContainer.RequestAudioClip("BGM", "GUILD-VILLAGE", "START", true, new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnAudioDownloadLoop_BGM));
		}
		else if (location == Teldetec.COMMON.ePlayerLocation.Location_Lobby)
		{
			if( uIMyAgitMain.isActiveAndEnabled == true )
			{
				UIFormManager.Instance.CloseUIForm<UIMyAgitMain>( "Agit_Main_MyAgit" );
			}

			if( CameraLobby.Instance != null )
			{
				CameraLobby.Instance.enabled = true;
			}

			// Only the rotation is reset on the way back to the lobby. The position is left as it
			// is, and the lobby camera script was re-enabled just above.
			Camera.main.transform.rotation = Quaternion.Euler( new Vector3( 30.0f, 175.82f , 0.0f ) );

			NrAudioClipDownloaded.CloseSound_Building();
		}

		// A location that is neither agit nor lobby skips both branches but still reaches these UI
		// updates and the packet.
		UILobby.Instance.SwitchUIMoveAgit( location );
		UIFormManager.Instance.GetUIForm<UILobbyUserInfo>( "Lobby_UserInfo", "UI Root (2D)" ).SwitchUIMoveAgit( location );
		UIFormManager.Instance.GetUIForm<UILobbyMain>( "Lobby_Main3", "UI Root (2D)" ).SwitchUI_PlayerLocation( location );

		Send_GS_AGIT_MOVE_PLACE_REQ( location );

		UIFormManager.Instance.GetUIForm<UILobbyMain>( "Lobby_Main3", "UI Root (2D)" ).EndAnimationLoadingEffect();
	}

	void Send_GS_AGIT_MOVE_PLACE_REQ( Teldetec.COMMON.ePlayerLocation location )
	{
		// The location enum is sent as its byte value in the move request.
		PROTOCOL.GAME.GS_AGIT_MOVE_PLACE_REQ send = new PROTOCOL.GAME.GS_AGIT_MOVE_PLACE_REQ();
		send.byPlayerLocation = ( byte )location;	
		
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_AGIT_MOVE_PLACE_REQ, send );
	}
}
