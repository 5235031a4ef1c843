// Stand-in for the Tapjoy SDK's event types, which the game only names in its ITapjoyEvent interface.
public class TapjoyEvent { }

public class TapjoyEventRequest { }
