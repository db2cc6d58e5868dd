using Backend.Abstractions.DataModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MyTV.Backend.DataModel;

/// <summary>
/// Only Name is required; IndexableName, DisplayName and Country may be null.
/// </summary>
[Table("ChannelIndexer")]
public class DbChannelIndexer : IDataModel
{
    /// <summary>
    /// IndexableName allows 256 characters here but only 128 in DbChannel, so longer values fit
    /// only here.
    /// </summary>
    public Guid Id { get; set; }
    /// <summary>
    /// Name as displayed in Kodi with only Lowercase and no space
    /// </summary>
    [Column(TypeName = "NVARCHAR(256)")]
    public string? IndexableName { get; set; }
    /// <summary>
    /// The channel name from the channel itself
    /// </summary>
    [Required]
    [Column(TypeName = "NVARCHAR(1024)")]
    public string? Name { get; set; }
    /// <summary>
    /// name that is used to display the channel
    /// </summary>
    [Column(TypeName = "NVARCHAR(1024)")]
    public string? DisplayName { get; set; }
    /// <summary>
    /// country code (like DE or US)
    /// </summary>
    [Column(TypeName = "NVARCHAR(8)")]
    public string? Country { get; set; }
}
