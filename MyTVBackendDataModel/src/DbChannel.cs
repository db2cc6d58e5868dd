/*
 * Maps a channel onto the Channel table with data-annotation attributes; IndexableName and Name
 * are required.
 */
using Backend.Abstractions.DataModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MyTV.Backend.DataModel;

[Table("Channel")]
public class DbChannel : IDataModel
{
    public Guid Id { get; set; }
    [Required]
    [Column(TypeName = "NVARCHAR(128)")]
    public string? IndexableName { get; set; }
    [Required]
    [Column(TypeName = "NVARCHAR(512)")]
    public string? Name { get; set; }
    /// <summary>
    /// Picon has no Required attribute, so its column may be null.
    /// </summary>
    [Column(TypeName = "NVARCHAR(2048)")]
    public string? Picon { get; set; }
}
