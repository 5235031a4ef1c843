// Stand-in for the AMoAd plug-in's settings type, which the game only creates; the offer wall
// itself is reached through the Android bridge's stand-in.
public class APUnityPluginSetting { }
