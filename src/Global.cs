// The game's namespace that Scene_UniformSelect.cs imports (`using Global;`); src/ references nothing in it.
namespace Global
{
}
