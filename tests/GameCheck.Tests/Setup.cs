using System.Runtime.CompilerServices;
using System.Text;

namespace GameCheck.Tests
{
    internal static class Setup
    {
        // The code reads cp1251 and cp866 texts.
        [ModuleInitializer]
        internal static void Init() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }
}
