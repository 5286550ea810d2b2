// Does Unity's part: runs frames of the first scene.
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
