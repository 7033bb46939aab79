namespace PrintReady { public class Slide { } }
