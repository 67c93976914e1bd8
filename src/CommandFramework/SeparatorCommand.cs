/*
 * Wraps a separator definition as a command that disposes of itself as soon as it has run.
 */
namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework
{
    public sealed class SeparatorCommand : Command
    {
        public SeparatorCommand(CommandManager manager, SeparatorCommandDefinition commandDefinition)
            : base(manager, commandDefinition)
        {
        }

        public override void Run()
        {
            base.Run();

            // Disposal comes after the base run returns, so each run ends the command's life.
            Dispose();
        }
    }
}
