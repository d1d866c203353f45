using EAPCADCmdInvokeHelper;
using Xunit;

namespace EAPCADCmdInvokeHelper.Tests
{
    public class EAPCmdInvokerTests
    {
        private EAPCmdInvoker m_invoker = new EAPCmdInvoker("Test", true);

        [Theory]
        [InlineData("Script")]
        [InlineData("Com")]
        [InlineData("OtherType")]
        public void ScriptComAndUnknownTypesRunNothing(string _commandId)
        {
            Assert.Equal("", m_invoker.Invoke(_commandId, "{\"name\":\"x\"}"));
        }

        [Theory]
        [InlineData("Unknown")]
        [InlineData("NoProcedures")]
        [InlineData("NoType")]
        [InlineData("NoBodyName")]
        [InlineData("NoProcedureName")]
        [InlineData("NoLibrary")]
        public void AbsentOrIncompleteCommandsGiveEmptyText(string _commandId)
        {
            Assert.Equal("", m_invoker.Invoke(_commandId));
        }
    }
}
