/*
 * Declares a COM-visible interface of twenty parameterless callback methods and twenty
 * int-returning enable methods, matched by their numeric suffix. The fixed Guid keeps the
 * interface identity stable across builds, so COM clients can keep binding to it.
 */
namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
    using System.Runtime.InteropServices;

    /// <summary>
    ///     Interface providing the naming of the callback commands for <see cref="SolidWorksAddin" />.
    /// </summary>
    [ComVisible(true)]
    [Guid("27F6AF95-A491-4b44-882B-AE8AFB88EE65")]
    public interface ISolidWorksAddinDefault
    {
        /// <summary>
        /// Takes no arguments and returns nothing, so a callback can only work from state the
        /// implementing object already holds.
        /// </summary>
        void CallbackCommand1();

        void CallbackCommand2();

        void CallbackCommand3();

        void CallbackCommand4();

        void CallbackCommand5();

        void CallbackCommand6();

        void CallbackCommand7();

        void CallbackCommand8();

        void CallbackCommand9();

        void CallbackCommand10();

        void CallbackCommand11();

        void CallbackCommand12();

        void CallbackCommand13();

        void CallbackCommand14();

        void CallbackCommand15();

        void CallbackCommand16();

        void CallbackCommand17();

        void CallbackCommand18();

        void CallbackCommand19();

        void CallbackCommand20();

        /// <summary>
        /// Returns a plain int rather than an enum, so the value crosses COM as an integer; it
        /// pairs with CallbackCommand1.
        /// </summary>
        int EnableCommand1();

        int EnableCommand2();

        int EnableCommand3();

        int EnableCommand4();

        int EnableCommand5();

        int EnableCommand6();

        int EnableCommand7();

        int EnableCommand8();

        int EnableCommand9();

        int EnableCommand10();

        int EnableCommand11();

        int EnableCommand12();

        int EnableCommand13();

        int EnableCommand14();

        int EnableCommand15();

        int EnableCommand16();

        int EnableCommand17();

        int EnableCommand18();

        int EnableCommand19();

        /// <summary>
        /// The set stops at twenty pairs; a twenty-first command would need new members here.
        /// </summary>
        int EnableCommand20();
    }
}
