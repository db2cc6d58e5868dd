/*
 * Maps a country onto the Country table; the attributes set each column's type and size.
 */
using Backend.Abstractions.DataModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MyTV.Backend.DataModel;

[Table("Country")]
public class DbCountry : IDataModel
{
    public Guid Id { get; set; }
    /// <summary>
    /// Code is the only required column; Name and DisplayName may be left null.
    /// </summary>
    [Required]
    [Column(TypeName = "NVARCHAR(8)")]
    public string? Code { get; set; }
    [Column(TypeName = "NVARCHAR(64)")]
    public string? Name { get; set; }
    /// <summary>
    /// Country-Name that is being displayed in Kodi
    /// </summary>
    [Column(TypeName = "NVARCHAR(128)")]
    public string? DisplayName { get; set; }
}
