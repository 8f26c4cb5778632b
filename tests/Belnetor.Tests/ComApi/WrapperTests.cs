using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belnetor.ComApi;
using Xunit;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Download;

namespace Belnetor.Tests.ComApi
{
    // What a script reads from the COM API's wrappers: a failed request as an error, and the
    // metadata with times in local time under the older attribute spelling too.
    public class WrapperTests
    {
        [Fact]
        public void FailedEntityReportsItsErrorAndThrowsItOnTitle()
        {
            Belnetor.ComApi.IEntity entity = new EntityWrapper("usgdp", Task.FromResult<string>(null!), Task.FromResult(new DownloadException("not found")), null!, null!, null!, null!);

            Assert.True(entity.IsError);
            Assert.Equal("not found", entity.ErrorMessage);
            Assert.Equal(string.Empty, entity.PrimaryName);
            Assert.Throws<DownloadException>(() => entity.Title);
        }

        [Fact]
        public void MetadataGivesLocalTimesAndEmptyArraysForAbsentNames()
        {
            var stamp = new DateTime(2024, 3, 1, 12, 0, 0, DateTimeKind.Utc);
            IMetadata metadata = new MetadataWrapper(new MetaAttributeCollection(new Dictionary<string, object> { ["RevisionTimeStamp"] = stamp }), null!, null!, null!);

            Assert.Equal(stamp.ToLocalTime(), metadata.GetFirstValue("RevisionTimestamp"));
            Assert.Null(metadata.GetFirstValue("Region"));
            Assert.Empty(metadata.GetValues("Region"));
        }
    }
}
