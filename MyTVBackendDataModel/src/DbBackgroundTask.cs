using Backend.Abstractions.DataModel;
using MyTV.Backend.DataModel.Contracts;
using MyTV.Backend.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MyTV.Backend.DataModel;

/// <summary>
/// Row of the BackgroundTask table. [Required] on TaskName rejects null, empty and whitespace-only
/// names when validated.
/// </summary>
[Table("BackgroundTask")]
public class DbBackgroundTask : IDataModel, IProcessable, IHasProcessStatus, IHasLastModifiedDate
{
    /// <summary>
    /// LastModifiedDate defaults to UTC construction time and is not refreshed here on later
    /// changes.
    /// </summary>
    public Guid Id { get; set; }
    /// <summary>
    /// Gets or sets the name of the task
    /// </summary>
    [Required]
    [Column(TypeName = "NVARCHAR(512)")]
    public string? TaskName { get; set; }
    /// <summary>
    /// Gets or sets the status of the task
    /// </summary>
    [Required]
    [Column(TypeName = "NVARCHAR(128)")]
    public ProcessStatus Status { get; set; }
    /// <summary>
    /// Gets or sets the last modified date of the task
    /// </summary>
    [Required]
    public DateTime LastModifiedDate { get; set; } = DateTime.UtcNow;
}
