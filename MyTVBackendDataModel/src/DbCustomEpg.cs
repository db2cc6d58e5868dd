/*
 * Stores a custom EPG source in the CustomEpg table: its download URL, refresh rate, file type,
 * compression flag, and the outcome of its latest execution.
 */
using Backend.Abstractions.DataModel;
using MyTV.Backend.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MyTV.Backend.DataModel;

[Table("CustomEpg")]
public class DbCustomEpg : IDataModel, IHasCreatedDate
{
    public Guid Id { get; set; }
    // The URI to download the file from
    [Required]
    [Column(TypeName = "NVARCHAR(512)")]
    public string? Url { get; set; }
    /// <summary>
    /// Required on a nullable enum makes the column non-null while the property can still be null
    /// before saving; the enum column is typed as NVARCHAR(128).
    /// </summary>
    [Required]
    [Column(TypeName = "NVARCHAR(128)")]
    public CustomEpgRefreshRate? RefreshRate { get; set; }
    [Required]
    [Column(TypeName = "NVARCHAR(128)")]
    public CustomEpgFileType? FileType { get; set; }
    [Required]
    public bool? IsCompressed { get; set; }
    /// <summary>
    /// New entries start as valid; ErrorMessage and Stacktrace are unbounded text columns.
    /// </summary>
    [Required]
    public bool IsValid { get; set; } = true;
    [Column(TypeName = "NVARCHAR(MAX)")]
    public string? ErrorMessage { get; set; }
    [Column(TypeName = "NVARCHAR(MAX)")]
    public string? Stacktrace { get; set; }
    [Required]
    public DateTime CreatedDate { get; set; }
    /// <summary>
    /// Both are nullable, so they stay null until set.
    /// </summary>
    public DateTime? LastExecutionDate { get; set; }
    public TimeSpan? ExecutionTime { get; set; }
}
