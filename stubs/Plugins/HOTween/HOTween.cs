// Stand-in for Holoville HOTween: cMonsterBox.cs imports its namespace and uses nothing from it.
namespace Holoville.HOTween { }
