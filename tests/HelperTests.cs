using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using AgentController;
using HttpComm;
using Xunit;

public class HelperTests
{
    [Fact]
    public void ServiceAndMethodTextNameKnownIdsAndNumberUnknownOnes()
    {
        Message known = new Message { type = (1 << 16) | 11 };
        Message unknown = new Message { type = (9 << 16) | 99 };
        Assert.Equal("AgentOperations", known.ServiceText());
        Assert.Equal("GetAgentMSIVersion", known.MethodText());
        Assert.Equal("9", unknown.ServiceText());
        Assert.Equal("99", unknown.MethodText());
    }
}
