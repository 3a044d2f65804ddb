// Stand-in for the social SDK whose namespace TournamentModel imports; nothing of it is called.
namespace Facebook
{
	public static class Placeholder { }
}
