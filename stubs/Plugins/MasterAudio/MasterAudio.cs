// Stand-in for DarkTonic MasterAudio: four game files import its namespace and use nothing from it.
namespace DarkTonic.MasterAudio { }
