public static class TownScene
{
    public static void Make() { }
    public static string Report() { return ""; }
}
