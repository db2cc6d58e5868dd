using Backend.Abstractions.DataModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MyTV.Backend.DataModel;

[Table("FreeIptvEntry")]
public class DbFreeIptvEntry : IDataModel, IHasCreatedDate, IHasLastModifiedDate
{
    public Guid Id { get; set; }

    /// <summary>
    /// The two char country code like DE or US ...
    /// </summary>
    [Required]
    [Column(TypeName = "NVARCHAR(64)")]
    public string? Country { get; set; }
    /// <summary>
    /// The name of the playlist
    /// </summary>
    [Required]
    [Column(TypeName = "NVARCHAR(512)")]
    public string? PlaylistName { get; set; }

    /// <summary>
    /// Neither date has a default, so an unset value is DateTime.MinValue, which still passes
    /// [Required].
    /// </summary>
    [Required]
    public DateTime CreatedDate { get; set; }
    [Required]
    public DateTime LastModifiedDate { get; set; }
}
