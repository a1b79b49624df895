namespace ElreVan.Utilities { }
