// The kinds of sound of the client; each can be muted, set in volume and kept from downloading on its own.
public enum EAudioType
{
    SFX = 0,
    BGM,
    AMBIENT,
    ENVIRONMENT,
    VOICE,
    UI,
    SYSTEM,
    GAME_DRAMA,
    MAX,
}
