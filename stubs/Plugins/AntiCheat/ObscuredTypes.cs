// Stand-in for CodeStage Anti-Cheat Toolkit obscured types: cGUILog.cs imports the namespace and uses nothing from it.
namespace CodeStage.AntiCheat.ObscuredTypes { }
