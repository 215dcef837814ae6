<?xml version="1.0" encoding="UTF-8"?>
<wfs:FeatureCollection xmlns:wfs="http://www.opengis.net/wfs" xmlns:gml="http://www.opengis.net/gml"
    xmlns:city="http://example.org/city">
  <gml:featureMember>
    <city:Place gml:id="Place.1">
      <city:name>Harbour</city:name>
      <city:population>1200</city:population>
      <city:geom>
        <gml:Point srsName="urn:ogc:def:crs:EPSG::4326">
          <gml:pos>52.5 4.25</gml:pos>
        </gml:Point>
      </city:geom>
    </city:Place>
  </gml:featureMember>
  <gml:featureMember>
    <city:Place gml:id="Place.2">
      <city:name>Old Town</city:name>
      <city:population>860</city:population>
      <city:geom>
        <gml:Polygon srsName="urn:ogc:def:crs:EPSG::4326">
          <gml:exterior>
            <gml:LinearRing>
              <gml:posList>52 4 52 5 53 5 53 4 52 4</gml:posList>
            </gml:LinearRing>
          </gml:exterior>
        </gml:Polygon>
      </city:geom>
    </city:Place>
  </gml:featureMember>
</wfs:FeatureCollection>
