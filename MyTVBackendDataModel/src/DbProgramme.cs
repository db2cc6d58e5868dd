/*
 * Maps one programme guide entry onto the Programme table; its IndexableName column has the same
 * 128-character type as the channel's.
 */
using Backend.Abstractions.DataModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MyTV.Backend.DataModel;

[Table("Programme")]
public class DbProgramme : IDataModel
{
    public Guid Id { get; set; }
    [Required]
    [Column(TypeName = "NVARCHAR(128)")]
    public string? IndexableName { get; set; }
    [Required]
    [Column(TypeName = "NVARCHAR(512)")]
    public string? Title { get; set; }
    /// <summary>
    /// Subtitle and Summary use NVARCHAR(MAX), so their length is unbounded, unlike Title's 512
    /// characters.
    /// </summary>
    [Column(TypeName = "NVARCHAR(MAX)")]
    public string? Subtitle { get; set; }
    [Column(TypeName = "NVARCHAR(MAX)")]
    public string? Summary { get; set; }
    [Column(TypeName = "NVARCHAR(8)")]
    public string? Language { get; set; }
    [Column(TypeName = "NVARCHAR(2048)")]
    public string? Thumbnail { get; set; }
    /// <summary>
    /// DateTime is a value type, so these columns are non-null without a Required attribute.
    /// </summary>
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
}
