// Stand-in for PathologicalGames PoolManager: two game files import its namespace and use nothing from it.
namespace PathologicalGames { }
